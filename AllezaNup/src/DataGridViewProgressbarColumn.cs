using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alleza.Nup
{
	/// <summary>
	/// A grid column whose cells show a progress bar.
	/// </summary>
	public class DataGridViewProgressbarColumn : DataGridViewColumn
	{
		public DataGridViewProgressbarColumn()
			: base(new DataGridViewProgressbarCell())
		{
		}
	}

	/// <summary>
	/// Draws the percentage held in Value (an int, 0 to 100) as a bar across the cell, with
	/// DrawText ("Wait..", "OK", "FAIL") written over it. Without DrawText the percentage is
	/// written.
	/// </summary>
	public class DataGridViewProgressbarCell : DataGridViewTextBoxCell
	{
		private string drawText = null;

		public DataGridViewProgressbarCell()
		{
			this.ValueType = typeof(int);
		}

		public string DrawText
		{
			get { return drawText; }
			set
			{
				drawText = value;
				if (this.DataGridView != null && this.RowIndex >= 0)
					this.DataGridView.InvalidateCell(this);
			}
		}

		public override object Clone()
		{
			DataGridViewProgressbarCell cell = (DataGridViewProgressbarCell)base.Clone();
			cell.drawText = this.drawText;
			return cell;
		}

		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
			DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
			DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			// Background, border and selection as usual, but no text of its own.
			base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, "", errorText,
				cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);

			int percentage = (value is int) ? (int)value : 0;
			Rectangle bar = new Rectangle(cellBounds.X + 2, cellBounds.Y + 2,
				(cellBounds.Width - 5) * percentage / 100, cellBounds.Height - 5);
			if (bar.Width > 0)
				graphics.FillRectangle(Brushes.YellowGreen, bar);

			string text = (drawText != null) ? drawText : percentage.ToString() + "%";
			TextRenderer.DrawText(graphics, text, cellStyle.Font, cellBounds, cellStyle.ForeColor,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}
	}
}

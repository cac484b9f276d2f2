/*
 * Holds two shared static string lists and a property-grid editor that opens a modal file dialog
 * whose filter depends on the edited JTAGInfo's TapName, returning the chosen path as the new
 * value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace Alleza.Nup {
	class PropertyItemFileList {
		static internal string[] items;
	}

	class PropertyItemNS24List {
		static internal string[] items;
	}

	class FilteredFileNameEditor : UITypeEditor {
		/// <summary>
		/// One dialog per editor instance is reused across edits, so Filter is reassigned on each
		/// call before showing.
		/// </summary>
		OpenFileDialog	ofd = new OpenFileDialog();

		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value) {
			JTAGInfo info = context.Instance as JTAGInfo;
			switch (info.TapName) {
			case "cpu":
				ofd.Filter = "Image files (*.bin)|*.bin";
				break;
			case "prom":
				ofd.Filter = "Image files (*.bit;*.xsvf)|*.bit;*.xsvf";
				break;
			case "fpga":
				ofd.Filter = "Image files (*.bit;*.xsvf)|*.bit;*.xsvf";
				break;
			case "cpld":
				ofd.Filter = "Image files (*.pof)|*.pof";
				break;
			// Unknown tap names open no dialog and leave the value as the base editor returns it.
			default:
				return base.EditValue(context, provider, value);
			} 
			if (ofd.ShowDialog() == DialogResult.OK) {
				return ofd.FileName;
			} else {
				return base.EditValue(context, provider, value);
			}
		}
	}
}

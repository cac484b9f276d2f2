using System;
using System.Runtime.InteropServices;

namespace Alleza.Display
{
	/// <summary>
	/// Provides easier manipulation of a byte.
	/// </summary>
	[GuidAttribute("E25DFB93-A79F-4428-8F88-86CC4F9FD0DF")]
	public class SmartByte
	{
		/// <summary>
		/// Represents the byte that is intelligently manipulated.
		/// </summary>
		public byte Byte;
		/// <summary>
		/// Initializes a new SmartByte.
		/// </summary>
		/// <param name="value">The value of the byte to intelligently manipulate.</param>
		public SmartByte(byte value)
		{
			Byte = value;
		}

		/// <summary>
		/// Gets or sets the first bit of the byte.
		/// </summary>
		public bool BIT0
		{
			get { return (Byte & 1) == 1; }
			set
			{
				// ~1 is the int -2, so the cast to byte needs unchecked to compile; it yields the
				// mask 0xFE. ANDing with it clears only this bit.
				if (value) Byte |= 1;
				else Byte &= unchecked((byte) ~ 1);
			}
		}
		
		/// <summary>
		/// Gets or sets the second bit of the byte.
		/// </summary>
		public bool BIT1
		{
			get { return (Byte & 2) == 2; }
			set
			{
				if (value) Byte |= 2;
				else Byte &= unchecked((byte) ~ 2);
			}
		}
		
		/// <summary>
		/// Gets or sets the third bit of the byte.
		/// </summary>
		public bool BIT2
		{
			get { return (Byte & 4) == 4; }
			set
			{
				if (value) Byte |= 4;
				else Byte &= unchecked((byte) ~ 4);
			}
		}
		
		/// <summary>
		/// Gets or sets the fourth bit of the byte.
		/// </summary>
		public bool BIT3
		{
			get { return (Byte & 8) == 8; }
			set
			{
				if (value) Byte |= 8;
				else Byte &= unchecked((byte) ~ 8);
			}
		}
		
		/// <summary>
		/// Gets or sets the fifth bit of the byte.
		/// </summary>
		public bool BIT4
		{
			get { return (Byte & 16) == 16; }
			set
			{
				if (value) Byte |= 16;
				else Byte &= unchecked((byte) ~ 16);
			}
		}
		
		/// <summary>
		/// Gets or sets the sixth bit of the byte.
		/// </summary>
		public bool BIT5
		{
			get { return (Byte & 32) == 32; }
			set
			{
				if (value) Byte |= 32;
				else Byte &= unchecked((byte) ~ 32);
			}
		}
		
		/// <summary>
		/// Gets or sets the seventh bit of the byte.
		/// </summary>
		public bool BIT6
		{
			get { return (Byte & 64) == 64; }
			set
			{
				if (value) Byte |= 64;
				else Byte &= unchecked((byte) ~ 64);
			}
		}
		
		/// <summary>
		/// Gets or sets the eighth bit of the byte.
		/// </summary>
		public bool BIT7
		{
			get { return (Byte & 128) == 128; }
			set
			{
				if (value) Byte |= 128;
				else Byte &= unchecked((byte) ~ 128);
			}
		}

		/// <summary>
		/// Clears all bits of the byte.
		/// </summary>
		public void Clear()
		{
			Byte = 0x0;
		}

		/// <summary>
		/// Sets all bits of the byte.
		/// </summary>
		public void SetAll()
		{
			Byte = 0xFF;
		}

		/// <summary>
		/// Returns a string representation of the byte.
		/// </summary>
		/// <returns>A hexidecimal representation of the byte.</returns>
		public override string ToString()
		{
			// The high nibble (Byte >> 4) and low nibble (Byte & 0xF) each index the digit table
			// and are always 0 to 15. For 0xA7 (167), 167 >> 4 = 10 gives 'A' and 167 & 0xF = 7
			// gives '7', so the result is "0xA7", always two digits.
			return "0x" + "0123456789ABCDEF"[Byte >> 4] + "0123456789ABCDEF"[Byte & 0xF];
		}

		/// <summary>
		/// Returns a string representation of the byte in bits.
		/// </summary>
		/// <returns>A binary representation of the byte.</returns>
		public string ToBits()
		{
			// The leading empty string makes each + a string concatenation. Without it the char
			// operands would be added as numbers. Bits are written from BIT7 down to BIT0, so 0x05
			// prints as 00000101.
			return "" + (BIT7 ? '1' : '0') + (BIT6 ? '1' : '0') + (BIT5 ? '1' : '0') + (BIT4 ? '1' : '0') +
				(BIT3 ? '1' : '0') + (BIT2 ? '1' : '0') + (BIT1 ? '1' : '0') + (BIT0 ? '1' : '0');
		}


		///////////////////////////////////////////
		/////// operator overloading
		///////////////////////////////////////////

		/// <summary>
		/// Adds two bytes.
		/// </summary>
		/// <param name="a">The first byte.</param>
		/// <param name="b">The second byte.</param>
		/// <returns>The result of the addition</returns>
		public static SmartByte operator +(SmartByte a, SmartByte b)
		{
			// The sum wraps modulo 256 instead of throwing. For example, 200 + 100 = 300 becomes
			// 44. Like every operator here, it returns a new instance and leaves both operands
			// unchanged.
			return new SmartByte(unchecked((byte)(a.Byte + b.Byte)));
		}

		/// <summary>
		/// Subtracts a byte from another byte.
		/// </summary>
		/// <param name="a">The first byte.</param>
		/// <param name="b">The second byte.</param>
		/// <returns>The result of the subtraction</returns>
		public static SmartByte operator -(SmartByte a, SmartByte b)
		{
			// A negative difference wraps: 5 - 10 becomes 251.
			return new SmartByte(unchecked((byte)(a.Byte - b.Byte)));
		}

		/// <summary>
		/// Combines two bytes' bits according to AND logic.
		/// </summary>
		/// <param name="a">The first byte.</param>
		/// <param name="b">The second byte.</param>
		/// <returns>The result of the AND operation.</returns>
		public static SmartByte operator &(SmartByte a, SmartByte b)
		{
			// Byte operands are promoted to int, so the result is cast back; it always fits in a
			// byte.
			return new SmartByte((byte) (a.Byte & b.Byte));
		}
		
		/// <summary>
		/// Combines two bytes' bits according to OR logic.
		/// </summary>
		/// <param name="a">The first byte.</param>
		/// <param name="b">The second byte.</param>
		/// <returns>The result of the OR operation.</returns>
		public static SmartByte operator |(SmartByte a, SmartByte b)
		{
			return new SmartByte((byte) (a.Byte | b.Byte));
		}

		/// <summary>
		/// Combines two bytes' bits according to XOR logic.
		/// </summary>
		/// <param name="a">The first byte.</param>
		/// <param name="b">The second byte.</param>
		/// <returns>The result of the XOR operation.</returns>
		public static SmartByte operator ^(SmartByte a, SmartByte b)
		{
			return new SmartByte((byte) (a.Byte ^ b.Byte));
		}

		/// <summary>
		/// Determines whether two bytes are equal.
		/// </summary>
		/// <param name="a">The first byte.</param>
		/// <param name="b">The second byte.</param>
		/// <returns>True if the bytes are equal, false otherwise.</returns>
		public static bool operator ==(SmartByte a, SmartByte b)
		{
			// The casts to object keep this null test from calling this operator again. Two nulls
			// are equal; one null is not equal to a byte.
			if ((object) a == null || (object) b == null) return (object) a == (object) b;
			return a.Byte == b.Byte;
		}

		/// <summary>
		/// Determines whether two bytes are inequal.
		/// </summary>
		/// <param name="a">The first byte.</param>
		/// <param name="b">The second byte.</param>
		/// <returns>True if the bytes are inequal, false otherwise.</returns>
		public static bool operator !=(SmartByte a, SmartByte b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Complements a byte (i.e. 0x33 becomes 0xCC).
		/// </summary>
		/// <param name="a">The byte to complement.</param>
		/// <returns>The complemented byte.</returns>
		public static SmartByte operator ~(SmartByte a)
		{
			// For any byte, 255 minus the value flips every bit, so this equals a bitwise
			// complement. For example, 0xFF - 0x33 = 0xCC.
			return new SmartByte(unchecked((byte) (0xff - a.Byte)));
		}

		/// <summary>
		/// Determines whether this byte is equal to another object.
		/// </summary>
		/// <param name="obj">The object to check against.</param>
		/// <returns>True if this byte is equal to the object, false otherwise.</returns>
		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		/// <summary>
		/// Generates a hash code for the byte.
		/// </summary>
		/// <returns>An int representing the hash code for the byte.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Converts a regular byte to a SmartByte.
		/// </summary>
		/// <param name="b">The byte to convert.</param>
		/// <returns>A SmartByte representing the byte.</returns>
		public static implicit operator SmartByte(byte b)
		{
			return new SmartByte(b);
		}

		/// <summary>
		/// Converts a SmartByte to a regular byte.
		/// </summary>
		/// <param name="b">The SmartByte to convert.</param>
		/// <returns>A byte representing the SmartByte.</returns>
		public static implicit operator byte(SmartByte b)
		{
			// A null SmartByte throws NullReferenceException here.
			return b.Byte;
		}
	}
}

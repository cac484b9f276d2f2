/*
 * Data holders for what ConfigXml reads from the device, model and package XML files; FileXmlInfo
 * also decides whether a package file needs programming by comparing its latest version with a
 * detected one.
 */
using System;
using System.Collections;

namespace Alleza.Nup
{
	public class InterfaceInfo
	{
		public string name = null;
		public string clock = null;

		public override string ToString()
		{
			return name + " " + clock;
        }
    }

	public class TapInfo
	{
		public string idcode = null;
		public uint irlength = 0;
		public string loader = null;
		public string core_name = null;
		public uint position = 0;
	}
	public class ModelInfo
	{
		public string Name = null;
		public bool isMatched = false;
		public string id = null;
		public string swdevid = null;
		public ushort order = 0;
		public TapInfo tap = null;
		/// <summary>
		/// CreateModelListByChain fills this with normalised ids; FindModelbyChain sorts it in
		/// place.
		/// </summary>
		public ArrayList TapID = new ArrayList();
    }

	public class Package
	{
		public string target = null;
		public string release = null;
		public string desc = null;
		public string date  = null;
		public string name  = null;
		public string version
		{
            get
            {
                string[] versionString;
                versionString = this.name.Split('.');
                if (versionString.Length != 10)
                    return null;
                else
                    return versionString[3] + "." + versionString[4] + "." + versionString[5] + "." + versionString[6];

            }
        }
    }

	public class NoteInfo
	{
		public string name = null;
		public VersionInfo version = new VersionInfo();
    }

	public class PackagesInfo
	{
		public Package Package = new Package();
		public ArrayList FileList = new ArrayList();
		public NoteInfo Note = new NoteInfo();
	}

	public class FileXmlInfo : System.IComparable
	{
		public string devid = null;
		public sbyte order = 0;
		public string name = null;

		public VersionInfo LatestVersion = new VersionInfo();
		public VersionInfo UpdatedVersion = new VersionInfo();
		public VersionInfo DetectedVersion = new VersionInfo();

		public bool update = false;

		/// <summary>
		/// What CompareVesion returns when no detected version is given: the file is always
		/// programmed.
		/// </summary>
		public static class Difference
		{
			public const byte ALWAYSUPDATE = 99;
		}

		public string EXT
		{
			get
			{
				string[] Extension = name.Split('.');
				return Extension[Extension.Length-1];
			}
		}

        public FileXmlInfo()
        {

        }

		#region IComparable Members
		
		/// <summary>
		/// Orders by the order field ascending, so sorting a FileList puts files in order sequence;
		/// a non-FileXmlInfo argument throws InvalidCastException.
		/// </summary>
		public int CompareTo(Object obj)
		{
			FileXmlInfo device = (FileXmlInfo)obj;
			int result = this.order.CompareTo(device.order);
            if (result == 0)
                result = this.order.CompareTo(device.order);

			return result;
		}
        /// <summary>
        /// Assigns the reference, so both fields share one VersionInfo object.
        /// </summary>
        public void UpdateVersion()
        {
            UpdatedVersion = this.LatestVersion;
        }
        public byte CompareVesion(VersionInfo ver)
        {
            if (ver != null)
            {
                this.DetectedVersion = ver;
                if (this.LatestVersion.ToString() == "0.0.0.0")
                {
                    update = true;
                    return 1;
                }
                else if (this.LatestVersion.Major != ver.Major)
                {
                    update = true;
                    return 0;
                }
                else if (this.LatestVersion.Minor != ver.Minor)
                {
                    update = true;
                    return 0;
                }
                else if (this.LatestVersion.Revision != ver.Revision)
                {
                    update = true;
                    return 0;
                }
                else if (this.LatestVersion.Build != ver.Build)
                {
                    update = true;
                    return 0;
                }
            }
            else
            {
                update = true;
                return Difference.ALWAYSUPDATE;
            }
            update = false;
            return 1;
        }
        #endregion
    }
}

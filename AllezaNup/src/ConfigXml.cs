/*
 * Holds the update tool's settings (server address, local temp folder, XML file names and XPath
 * roots) and reads a device database, a model list and a package list from XML files under
 * DefaultXmlPath. Each XML query loads a fresh XmlDocument into mXmlDBDoc, selects nodes with an
 * XPath made of a header property plus attribute predicates, and copies attributes into result
 * objects. GetModelInfo fills mModelinfo, which GetModelDeviceInfo then walks;
 * CreateModelListByChain fills mModelList and GetPackageInfo fills mPackageList. The GetDetected
 * methods parse a text description file at ModelDescrptionPath. Failures come back as a returned
 * message, as ExceptionError, or as a wrapping exception.
 */
using System;
using System.Xml;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.XPath;
using System.Drawing.Design;

namespace Alleza.Nup
{
	public class ConfigXml
	{
		#region None Down
		/// <summary>
		/// Last document loaded by any XML query; each query replaces it, and some not-found paths
		/// set it to null.
		/// </summary>
		public XmlDocument mXmlDBDoc = null;
		/// <summary>
		/// Model names (strings) whose TAP chain matched the IDs last passed to
		/// CreateModelListByChain.
		/// </summary>
		public ArrayList mModelList = null;
		/// <summary>
		/// ModelInfo entries, one per TAP of the model last read by GetModelInfo;
		/// GetModelDeviceInfo iterates this list.
		/// </summary>
		public ArrayList mModelinfo = null;
		/// <summary>
		/// PackagesInfo objects keyed by their target attribute, rebuilt by GetPackageInfo.
		/// </summary>
		public Hashtable mPackageList = null;

		/// <summary>
		/// Set by the constructor and read by every GetDetected method and
		/// GetDescriptionFromFlashBank1.
		/// </summary>
		public string ModelDescrptionPath = null;
		public string ModelTempDescrptionPath = null;
		public bool IsExistVersionMemory = false;
		#endregion

		#region Update Mode
		[Category("UpdateMode"),
		Description("UpdateMode")]
		string mExceptionError = null;
		public string ExceptionError
		{
			get 
			{
				return mExceptionError;
			}
			set
			{
				mExceptionError = value;
			}
		}

		[Category("UpdateMode"),
		Description("UpdateMode")]
		uint mJTAGSpeed = 0;
		public uint JTAGSpeed
		{
			get 
			{
				return mJTAGSpeed;
			}
			set
			{
				mJTAGSpeed = value;
			}
		}
		
		[Category("UpdateMode"),
		Description("UpdateMode")]
		string mDottedChipName = null;
		public string DottedChipName
		{
			get 
			{
				return mDottedChipName;
			}
			set
			{
				mDottedChipName = value;
			}
		}

		[Category("UpdateMode"),
		Description("UpdateMode")]
		string mUpdateReleaseOption = "RTM";
		public string UpdateReleaseOption
		{
			get 
			{
				return mUpdateReleaseOption;
			}
			set
			{
				mUpdateReleaseOption = value;
			}
		}

		[Category("UpdateMode"),
		Description("UpdateMode")]
		bool mIsModelChanged = false;
		public bool IsModelChanged
		{
			get 
			{
				return mIsModelChanged;
			}
			set
			{
				mIsModelChanged = value;
			}
		}

		#endregion

		#region http
		[Category("HTTP"),
		Description("압축 패키지를 받아 오는 서버의 주소를 표시합니다.")]
		string mWebServerAddr = System.Configuration.ConfigurationManager.AppSettings["WebServerAddr"] ?? "http://updates.example/";
		public string WebServerAddr
		{
			get 
			{
				return mWebServerAddr;
			}
			set
			{
				mWebServerAddr = value;
			}
		}
		#endregion

		#region Directory
		[Category("Directory"),
		Description("서버로 부터 받은 파일들을 저장하는 directory를 표시합니다.")]
		string mDefaultXmlPath = Application.StartupPath + "\\temp\\";
		public string DefaultXmlPath
		{
			get 
			{
				return mDefaultXmlPath;
			}
			set
			{
				mDefaultXmlPath = value;
			}
		}
		#endregion
		
		#region Xml		
		[Category("XML"),
		Description("UpdateMode")]
		string mInterfaceXmlHeader = "/DOC/INTERFACE";
		public string InterfaceXmlHeader
		{
			get 
			{
				return mInterfaceXmlHeader;
			}
			set
			{
				mInterfaceXmlHeader = value;
			}
		}
		[Category("XML"),
		Description("UpdateMode")]
		string mTargetXmlHeader  = "/DOC/TARGET_DB/TARGET";
		public string TargetXmlHeader 
		{
			get 
			{
				return mTargetXmlHeader ;
			}
			set
			{
				mTargetXmlHeader  = value;
			}
		}
		[Category("XML"),
		Description("UpdateMode")]
		string mTAPXmlHeader = "/DOC/TAP_DB/TAP";
		public string TAPXmlHeader
		{
			get 
			{
				return mTAPXmlHeader;
			}
			set
			{
				mTAPXmlHeader = value;
			}
		}
		[Category("XML"),
		Description("UpdateMode")]
		string mFLASHXmlHeader = "/DOC/FLASH_DB/FLASH";
		public string FLASHXmlHeader
		{
			get 
			{
				return mFLASHXmlHeader;
			}
			set
			{
				mFLASHXmlHeader = value;
			}
		}
		[Category("XML"),
		Description("UpdateMode")]
		string mPackageXmlHeader = "/DOC/PACKAGES/PACKAGE";
		public string PackageXmlHeader
		{
			get 
			{
				return mPackageXmlHeader;
			}
			set
			{
				mPackageXmlHeader = value;
			}
		}
		[Category("XML"),
		Description("UpdateMode")]
		string mReleaseXmlHeader = "/DOC/RELEASES/RELEASE";
		public string ReleaseXmlHeader
		{
			get 
			{
				return mReleaseXmlHeader;
			}
			set
			{
				mReleaseXmlHeader = value;
			}
		}



		[Category("XML"),
		Description("UpdateMode")]
		string mModelXmlName = "model.xml";
		public string ModelXmlName
		{
			get 
			{
				return mModelXmlName;
			}
			set
			{
				mModelXmlName = value;
			}
		}

		[Category("XML"),
		Description("UpdateMode")]
		string mMarshallModelXmlName = "marshall.model.xml";
		public string MarsahllModelXmlName
		{
			get 
			{
				return mMarshallModelXmlName;
			}
			set
			{
				mMarshallModelXmlName = value;
			}
		}

		[Category("XML"),
		Description("UpdateMode")]
		string mBCIModelXmlName = "ralrerio.model.xml";
		public string RalrerioModelXmlName
		{
			get 
			{
				return mBCIModelXmlName;
			}
			set
			{
				mBCIModelXmlName = value;
			}
		}

		[Category("XML"),
		Description("UpdateMode")]
		string mDravonixModelXmlName = "dravonix.model.xml";
		public string DravonixModelXmlName
		{
			get 
			{
				return mDravonixModelXmlName;
			}
			set
			{
				mDravonixModelXmlName = value;
			}
		}

		[Category("XML"),
		Description("UpdateMode")]
		string mIxrinoModelXmlName = "ixrino.model.xml";
		public string IxrinoModelXmlName
		{
			get 
			{
				return mIxrinoModelXmlName;
			}
			set
			{
				mIxrinoModelXmlName = value;
			}
		}

		[Category("XML"),
		Description("UpdateMode")]
		string mPackageXmlName = "packages.xml";
		public string PackageXmlName
		{
			get 
			{
				return mPackageXmlName;
			}
			set
			{
				mPackageXmlName = value;
			}
		}

		[Category("XML"),
		Description("UpdateMode")]
		string mReleaseXmlName = "releases.xml";
		public string ReleaseXmlName
		{
			get 
			{
				return mReleaseXmlName;
			}
			set
			{
				mReleaseXmlName = value;
			}
		}

		[Category("XML"),
		Description("UpdateMode")]
		string mDeviceXmlName = "device.1.8.8.xml";
		public string DeviceXmlName
		{
			get 
			{
				return mDeviceXmlName;
			}
			set
			{
				mDeviceXmlName = value;
			}
		}

		[Category("UpdateMode"),
		Description("UpdateMode")]
		bool mIsManualMode = false;
		public bool IsManualMode
		{
			get 
			{
				return mIsManualMode;
			}
			set
			{
				mIsManualMode = value;
			}
		}

		[Category("XML"),
		Description("DB의 존재 설정하거나 상태를 표시합니다.")]
		bool mIsExistXML = false;
		public bool IsExistXML
		{
			get 
			{
				return mIsExistXML;
			}
			set
			{
				mIsExistXML = value;
			}
		}

		[Category("XML"),
		Description("UpdateMode")]
		string mModelXmlHeader = "/DOC/MODEL_DB/MODEL";
		public string ModelXmlHeader
		{
			get 
			{
				return mModelXmlHeader;
			}
			set
			{
				mModelXmlHeader = value;
			}
		}


		[Category("DB"),
		Description("Local DB의 사용 여부를 설정하거나 현재 상태를 표시합니다.")]
		bool mIsLocalUpdate = false;
		public bool IsLocalUpdate
		{
			get 
			{
				return mIsLocalUpdate;
			}
			set
			{
				mIsLocalUpdate = value;
			}
		}

		[Category("DB"),
		Description("Local DB의 사용 여부를 설정하거나 현재 상태를 표시합니다.")]
		string mMCUName = "";
		public string MCUName
		{
			get 
			{
				return mMCUName;
			}
			set
			{
				mMCUName = value;
			}
		}
		#endregion

		#region Target Information

		[Category("Target"),
		Browsable(false),
		Description("STR9 존재 유무를 표시합니다.")]
		bool isContainedSTR9 = false;
		public bool IsContainedSTR9
		{
			get
			{
				return this.isContainedSTR9;
			}
			set
			{
				isContainedSTR9 = value;
			}
		}

		#endregion

		#region function

		/// <summary>
		/// Resets the file names to the same values as the field initialisers and builds the
		/// description paths from Application.StartupPath.
		/// </summary>
		public ConfigXml()
		{
			mModelinfo = new ArrayList();
			mModelList = new ArrayList();
			mPackageList = new Hashtable();

			PackageXmlName = "packages.xml";
			ModelXmlName = "model.xml";
			MarsahllModelXmlName = "marshall.model.xml";
			RalrerioModelXmlName = "ralrerio.model.xml";
			DravonixModelXmlName = "dravonix.model.xml";
			IxrinoModelXmlName = "ixrino.model.xml";
			DeviceXmlName = "device.1.8.8.xml";
			ReleaseXmlName = "releases.xml";
			ModelDescrptionPath = Application.StartupPath + "\\temp\\desc.bin";
			ModelTempDescrptionPath = Application.StartupPath + "\\temp\\tempdesc.bin";
		}

		private void ClearXmlInfo()
		{
			if(mModelinfo != null)
				mModelinfo.Clear();
			if(mModelList != null)
				mModelList.Clear();

		}

		/// <summary>
		/// Checks only the package, model and device files; the release and other model files are
		/// not checked.
		/// </summary>
		public bool IsExistXmlDB()
		{
			bool isExist = true;

			// Returns false when a database file is missing. A missing file also clears the two
			// flags, and nothing here sets them back to true.
			if(!File.Exists(DefaultXmlPath + this.PackageXmlName))
			{
				this.IsExistXML = isExist = false;
				this.IsLocalUpdate = false;
			}
			if(!File.Exists(DefaultXmlPath + this.ModelXmlName))
			{
				this.IsExistXML = isExist = false;
				this.IsLocalUpdate = false;
			}
			if(!File.Exists(DefaultXmlPath + this.DeviceXmlName))
			{
				this.IsExistXML = isExist = false;
				this.IsLocalUpdate = false;
			}
			return isExist;
		}

		/// <summary>
		/// Copies the name and clock attributes of the first INTERFACE node; any load or XPath
		/// error is rethrown as an XmlException wrapping the cause.
		/// </summary>
		public InterfaceInfo GetInterfaceInfo()
		{
			try
			{
				InterfaceInfo retinterfaceInfo = new InterfaceInfo();
				mXmlDBDoc = new XmlDocument();
				mXmlDBDoc.Load(this.DefaultXmlPath + this.DeviceXmlName);
				XmlNode thisNode = mXmlDBDoc.DocumentElement;
				XPathNavigator navigator = thisNode.CreateNavigator();


				XPathNodeIterator InterfaceIter = navigator.Select(this.InterfaceXmlHeader);

				if(InterfaceIter == null)
				{
					this.ExceptionError = "Error 1001:" + this.InterfaceXmlHeader + " file이 존재 하지 않습니다.";
					return retinterfaceInfo;
				}

				InterfaceIter.MoveNext();
				retinterfaceInfo.name = InterfaceIter.Current.GetAttribute("name","");
				retinterfaceInfo.clock = InterfaceIter.Current.GetAttribute("clock","");

				return retinterfaceInfo;

			}
			catch(Exception ex)
			{
				throw new XmlException("Error: GetInterfaceInfo" ,ex);
			}
		}
		/// <summary>
		/// Needs mModelinfo filled by GetModelInfo first; with an empty list it returns null at
		/// once. It returns a message naming the first model TAP id that has no TAP node in the
		/// device file, or null when every id is found.
		/// </summary>
		public string GetModelDeviceInfo()
		{
			try
			{
				mXmlDBDoc = new XmlDocument();
				mXmlDBDoc.Load(this.DefaultXmlPath + this.DeviceXmlName);
				XmlNode thisNode = mXmlDBDoc.DocumentElement;
				XPathNavigator navigator = thisNode.CreateNavigator();

				for(ushort pos = 0; pos < mModelinfo.Count; pos++)
				{
					TapInfo ModelTap = new TapInfo();
					XPathNodeIterator tapiter = navigator.Select(this.TAPXmlHeader + "[@id='" + ((ModelInfo)mModelinfo[pos]).id + "']");
					if(tapiter == null || tapiter.Count == 0)
					{
						mXmlDBDoc = null;
						return this.DeviceXmlName + ":Device ID-->" + ((ModelInfo)mModelinfo[pos]).id.ToString() + "이(가) 유효 하지 않습니다.";
					}
					
					tapiter.MoveNext();
					ModelTap.idcode = tapiter.Current.GetAttribute("id","");
					ModelTap.core_name = tapiter.Current.GetAttribute("name","");
					// A missing ir attribute gives an empty string, which Convert.ToUInt32
					// rejects; that exception is rethrown wrapped.
					ModelTap.irlength = Convert.ToUInt32(tapiter.Current.GetAttribute("ir",""));
					ModelTap.loader = tapiter.Current.GetAttribute("driver","");

				}


			}
			catch(Exception ex)
			{
				throw new Exception("GetModelDeviceInfo",ex);
			}
			return null;
			

		}

		/// <summary>
		/// Returns null with ExceptionError set when neither the exact id nor any version-digit
		/// variant is found.
		/// </summary>
		public JTAGInfo GetDeviceInfo(string tapid)
		{
			try
			{
				JTAGInfo retjtaginfo = new JTAGInfo();
				mXmlDBDoc = new XmlDocument();
				mXmlDBDoc.Load(this.DefaultXmlPath + this.DeviceXmlName);
				XmlNode thisNode = mXmlDBDoc.DocumentElement;
				XPathNavigator navigator = thisNode.CreateNavigator();

				//   /DOC/TAP_DB/TAP[@id='0x4ba00477']
				TapInfo targetTap = new TapInfo();

				// The copy is changed in place, so each fallback pass alters only the third
				// character.
				char[] cTapID = tapid.ToCharArray();
				XPathNodeIterator iterTap = navigator.Select(this.TAPXmlHeader + "[@id='" + tapid + "']");
				if(iterTap == null)
				{
					this.ExceptionError = "Error 1001:" + this.TAPXmlHeader + " file is not exist.";
					return null;
				}

				// When the exact id is missing, the third character (the version nibble) is replaced
				// by '0' to '9' and then by 'A' to 'F', and the search stops at the first match. The
				// id must be at least three characters long.
				for(int k = 0;k < 16 && iterTap.Count == 0;k++)
				{
					// Example: for "0x4ba00477" the passes try "0x0ba00477", "0x1ba00477" and so
					// on; the letter variants are upper case, and XPath string comparison is case
					// sensitive.
					cTapID[2] = (char)(k < 10 ? k + 0x30 : k - 10 + 'A');
					string cMaskTapId = new string(cTapID);

					iterTap = navigator.Select(this.TAPXmlHeader + "[@id='" + cMaskTapId + "']");
				}
				if(iterTap.Count == 0)
				{
					this.ExceptionError = "JTAG TAP ID " + tapid + " is not found in Device DB.";
					return null;
				}

				iterTap.MoveNext();
				retjtaginfo.IDCode = iterTap.Current.GetAttribute("id","");
				// Drops "0x" and the version digit and prefixes "0xF", so "0x4ba00477" becomes
				// "0xFba00477", the same form CreateModelListByChain stores, which lets the two be
				// compared.
				string IDCode_String = retjtaginfo.IDCode.Remove(0,3);
				retjtaginfo.IDCode = "0xF" + IDCode_String;

				retjtaginfo.ChipName = iterTap.Current.GetAttribute("name","");
				retjtaginfo.TapName = iterTap.Current.GetAttribute("tap","");
				retjtaginfo.IRLength = iterTap.Current.GetAttribute("ir","");
								
				return retjtaginfo;


			}
			catch(Exception ex)
			{
				throw new XmlException("Error: GetDeviceInfo" ,ex);
			}
		}

		/// <summary>
		/// The two chained predicates must both match; no match returns null without setting
		/// ExceptionError, unlike the null-iterator branch.
		/// </summary>
		public Flash GetFlashInfo(string name, string banknum)
		{
			try
			{
				Flash retFlash = new Flash();
				mXmlDBDoc = new XmlDocument();
				mXmlDBDoc.Load(this.DefaultXmlPath + this.DeviceXmlName);
				XmlNode thisNode = mXmlDBDoc.DocumentElement;
				XPathNavigator navigator = thisNode.CreateNavigator();

				XPathNodeIterator TargetIter = navigator.Select(this.FLASHXmlHeader + "[@name='" + name + "']" + "[@bank='" + banknum + "']");

				if(TargetIter == null)
				{
					this.ExceptionError = "Error 1001:" + this.FLASHXmlHeader + " file이 존재 하지 않습니다.";
					return null;
				}
				else if (TargetIter.Count == 0)
				{
					return null;
				}

				TargetIter.MoveNext();
				retFlash.Name = TargetIter.Current.GetAttribute("name","");
				retFlash.Bank = TargetIter.Current.GetAttribute("bank","");
				retFlash.FlashLoader = TargetIter.Current.GetAttribute("flash_loader","");
				retFlash.Base = TargetIter.Current.GetAttribute("flash_base","");
				retFlash.Size = TargetIter.Current.GetAttribute("sizeof_flash","");
				retFlash.ChipWidth = TargetIter.Current.GetAttribute("chipwidth","");
				retFlash.BusWidth = TargetIter.Current.GetAttribute("buswidth","");

				return retFlash;

			}
			catch(Exception ex)
			{
				throw new XmlException("Error: GetTargetInfo" ,ex);
			}
		}

		/// <summary>
		/// Reads a TARGET by exact name; no match returns null without setting ExceptionError.
		/// </summary>
		public Target GetTargetInfo(string name)
		{
			try
			{
				Target retTarget = new Target();
				mXmlDBDoc = new XmlDocument();
				mXmlDBDoc.Load(this.DefaultXmlPath + this.DeviceXmlName);
				XmlNode thisNode = mXmlDBDoc.DocumentElement;
				XPathNavigator navigator = thisNode.CreateNavigator();

				//   /DOC/TARGET_DB/TARGET[@name='AT91SAM7X256']
				XPathNodeIterator TargetIter = navigator.Select(this.TargetXmlHeader + "[@name='" + name + "']");

				if(TargetIter == null)
				{
					this.ExceptionError = "Error 1001:" + this.TargetXmlHeader + " file이 존재 하지 않습니다.";
					return null;
				}
				
				else if (TargetIter.Count == 0)
				{
					return null;
				}

				TargetIter.MoveNext();
				retTarget.name = TargetIter.Current.GetAttribute("name","");
				retTarget.core = TargetIter.Current.GetAttribute("core","");
				retTarget.Working_Area = TargetIter.Current.GetAttribute("working_area","");
				retTarget.Sizeof_Working_Area = TargetIter.Current.GetAttribute("sizeof_working_area","");
				retTarget.Endian = "TBD";

				return retTarget;

			}
			catch(Exception ex)
			{
				throw new XmlException("Error: GetTargetInfo" ,ex);
			}
		}

		/// <summary>
		/// Returns a message when the model name has no MODEL node, or null after filling
		/// mModelinfo with one entry per TAP in the model's JTAGCHAIN.
		/// </summary>
		public string GetModelInfo(string modelname)
		{
			try
			{
				mXmlDBDoc = new XmlDocument();
				mXmlDBDoc.Load(this.DefaultXmlPath + this.ModelXmlName);
				XmlNode thisNode = mXmlDBDoc.DocumentElement;
				XPathNavigator navigator = thisNode.CreateNavigator();

				XPathNodeIterator ModelIter = navigator.Select(ModelXmlHeader + "[@name='" + modelname + "']");

				// Cleared before the lookup, so a failed lookup leaves the list empty rather than
				// holding the previous model.
				if(this.mModelinfo != null)
					mModelinfo.Clear();
					
				if(ModelIter == null || ModelIter.Count == 0)
				{
					mXmlDBDoc = null;
					if(this.mModelinfo != null)
						this.mModelinfo.Clear();

					return ModelXmlName + ":모델명 -->" + modelname + "이(가) 유효 하지 않습니다.";
				}

				ModelIter.MoveNext();
				XPathNodeIterator TargetIter = ModelIter.Current.SelectDescendants("DESC","",false);
				TargetIter.MoveNext();

				// Entries are added in document order; the order attribute is stored but not used
				// to sort them.
				ModelIter = navigator.Select(ModelXmlHeader + "[@name='" + modelname + "']/JTAGCHAIN/TAP");
				while(ModelIter.MoveNext())
				{
					ModelInfo JTAGInfo = new ModelInfo();
					JTAGInfo.id = ModelIter.Current.GetAttribute("id","");
					JTAGInfo.swdevid = ModelIter.Current.GetAttribute("devid","");
					// A missing or non-numeric order attribute makes Convert.ToUInt16 throw, which
					// is rethrown wrapped.
					JTAGInfo.order = Convert.ToUInt16(ModelIter.Current.GetAttribute("order",""));
					mModelinfo.Add(JTAGInfo);
				}
			}
			catch(Exception ex)
			{
				throw new Exception("GetModelInfo", ex);
			}

			return null;

		}

		/// <summary>
		/// Builds every model with its TAP ids normalised to the "0xF..." form, marks a model
		/// matched when its chain has as many TAPs as TAPid and each given id is in that chain,
		/// then stores the matched names in mModelList. Matching ignores order, and the method
		/// always returns null.
		/// </summary>
		public string CreateModelListByChain(string[] TAPid)
		{
			mXmlDBDoc = new XmlDocument();
			try
			{
				mXmlDBDoc.Load(this.DefaultXmlPath + this.ModelXmlName);
				XmlNode thisNode = mXmlDBDoc.DocumentElement;
				XPathNavigator navigator = thisNode.CreateNavigator();

				XPathNodeIterator modelIter = navigator.Select(this.ModelXmlHeader);
				// Processing continues here; with no model nodes the loop runs zero times and
				// mModelList ends up empty.
				if(modelIter == null || modelIter.Count == 0)
				{
					mXmlDBDoc = null;
					Console.WriteLine("model.xml 이(가) 유효 하지 않습니다.");
				}

				ArrayList Modellist = new ArrayList();

				// The first MoveNext is taken before the loop and one more at the end of each
				// pass, so Current points at the model for the current index.
				modelIter.MoveNext();
				for(int modelposOfAll = 0;modelposOfAll < modelIter.Count;modelposOfAll++)
				{
					ModelInfo eachModel = new ModelInfo();
					eachModel.Name = modelIter.Current.GetAttribute("name","");
					
					XPathNodeIterator taps = navigator.Select(this.ModelXmlHeader + "[@name='" + eachModel.Name + "']/JTAGCHAIN/TAP");
					while (taps.MoveNext())
					{
						string strtapid = taps.Current.GetAttribute("id","");
						// Same normalisation as GetDeviceInfo: "0x4ba00477" becomes "0xFba00477".
						string strID = strtapid.Remove(0,3);
						strtapid = "0xF" + strID;
						eachModel.TapID.Add(strtapid);
					}
					Modellist.Add(eachModel);
					modelIter.MoveNext();
				}


				for(int posInModelList = 0;posInModelList < Modellist.Count;posInModelList++)
				{
					// Models whose chain length differs keep isMatched false from construction.
					if(TAPid.Length == ((ModelInfo)Modellist[posInModelList]).TapID.Count)
					{
						int count = TAPid.Length;
						for(int taptest = 0;taptest < TAPid.Length;taptest++)
						{
							if(this.FindModelbyChain(TAPid[taptest],((ModelInfo)Modellist[posInModelList]).TapID))
							{
								count--;
							}
						}

						((ModelInfo)Modellist[posInModelList]).isMatched = count == 0 ? true : false;
					}
				}

				mModelList.Clear();
				for(int posInModelList = 0;posInModelList < Modellist.Count;posInModelList++)
				{
					if(((ModelInfo)Modellist[posInModelList]).isMatched == true)
					{
						string strModelName = ((ModelInfo)Modellist[posInModelList]).Name;
						mModelList.Add(strModelName);	
					}
				}

			}
			catch(Exception ex)
			{
				throw new Exception("CreateModelListbyChain",ex);
			}
			return null;
		}

		/// <summary>
		/// Sorts taplist in place, changing the caller's list, then binary-searches it; both use
		/// the default comparer, so they agree on ordering. It is called once per searched id and
		/// re-sorts each time.
		/// </summary>
		public bool FindModelbyChain(object id, ArrayList taplist)
		{
			bool ret = false;
			taplist.Sort();
			
			int index = taplist.BinarySearch(id);
			if(index >= 0)
				ret = true;
			return ret;
		}

		/// <summary>
		/// Rebuilds mPackageList from the PACKAGE nodes whose release equals UpdateReleaseOption,
		/// adding each package's FILE entries and its NOTE version. It returns null on success or a
		/// message on failure; a caught exception is shown in a message box and its message is
		/// returned.
		/// </summary>
		public string GetPackageInfo()
		{
			mXmlDBDoc = new XmlDocument();
			try
			{
				mXmlDBDoc.Load(this.DefaultXmlPath + this.PackageXmlName);
				XmlNode thisNode = mXmlDBDoc.DocumentElement;
				XPathNavigator navigator = thisNode.CreateNavigator();

				//   /DOC/PACKAGES/PACKAGE[@target='H6/U6/UD4']
				XPathNodeIterator packageIter = navigator.Select(PackageXmlHeader);

				if(this.mPackageList != null)
					this.mPackageList.Clear();

				if(packageIter == null || packageIter.Count == 0)
				{
					mXmlDBDoc = null;
					if(this.mPackageList != null)
						this.mPackageList.Clear();
					return this.PackageXmlName + "이(가) 유효 하지 않습니다.";
				}

				while(packageIter.MoveNext())
				{
					
					PackagesInfo packages = new PackagesInfo();
					packages.Package.target = packageIter.Current.GetAttribute("target","");
					packages.Package.release = packageIter.Current.GetAttribute("release","");
					if(packages.Package.release == this.UpdateReleaseOption)
					{
						packages.Package.desc = packageIter.Current.GetAttribute("desc","");
						packages.Package.date = packageIter.Current.GetAttribute("date","");
						packages.Package.name = packageIter.Current.GetAttribute("name","");
					
						string[] tmpstr;
						// Filtering on both target and release keeps files from another release of
						// the same target out of this package.
						XPathNodeIterator filepathIter = navigator.Select(this.PackageXmlHeader + "[@target='" + packages.Package.target + "']"
							+ "[@release='" + packages.Package.release + "']/FILE");
						while (filepathIter.MoveNext()) 
						{
							FileXmlInfo fileinfo = new FileXmlInfo();
							fileinfo.devid = filepathIter.Current.GetAttribute("devid","");
							// Convert.ToSByte accepts -128 to 127; a negative order stops reading
							// this package's FILE entries, and entries already read are kept.
							fileinfo.order = Convert.ToSByte(filepathIter.Current.GetAttribute("order",""));
							if(fileinfo.order < 0)
								break;

							// The stored name is a full local path under DefaultXmlPath.
							fileinfo.name = this.DefaultXmlPath + filepathIter.Current.GetAttribute("name","");
							// Empty parts are dropped, so "1..2" gives two parts; "1.2.3" sets
							// Major 1, Minor 2, Revision 3, Build 0.
							tmpstr = filepathIter.Current.GetAttribute("version","").Split(new char [] {'.'},StringSplitOptions.RemoveEmptyEntries);
							// A version needs at least two parts; missing third and fourth parts
							// become 0. Each part must fit in a byte, or Convert throws, and the
							// catch below shows the error in a message box and returns it.
							if(tmpstr.Length < 2)
							{
								// Packages added before this one stay in mPackageList; the current
								// one is not added.
								return packages.Package.target.ToString() + "-->" + packages.Package.release.ToString() + "--> Version number is not valid, ex) xx.xx.xx.xx";
							}
							if(tmpstr.Length > 1)
							{
								fileinfo.LatestVersion.Major = Convert.ToByte(tmpstr[0]);
								fileinfo.LatestVersion.Minor = Convert.ToByte(tmpstr[1]);
								fileinfo.LatestVersion.Revision = 0;
								fileinfo.LatestVersion.Build = 0;
							}
							if(tmpstr.Length > 2)
								fileinfo.LatestVersion.Revision = Convert.ToByte(tmpstr[2]);
							if(tmpstr.Length > 3)
								fileinfo.LatestVersion.Build = Convert.ToByte(tmpstr[3]);

							packages.FileList.Add(fileinfo);
						
						}
						// Selected by release only, so the first NOTE under any package of this
						// release is used, and packages sharing a release get the same note.
						XPathNodeIterator noteIter = navigator.Select(this.PackageXmlHeader + "[@release='" + packages.Package.release + "']/NOTE");
						noteIter.MoveNext();
						packages.Note.name = noteIter.Current.GetAttribute("name","");

						tmpstr = noteIter.Current.GetAttribute("version","").Split(new char [] {'.'},StringSplitOptions.RemoveEmptyEntries);
						if(tmpstr.Length < 2)
						{
							return packages.Package.target.ToString() + "-->" + packages.Package.release.ToString() + "--> Version number is not valid, ex) xx.xx.xx.xx";
						}
						if(tmpstr.Length > 1)
						{
							packages.Note.version.Major = Convert.ToByte(tmpstr[0]);
							packages.Note.version.Minor = Convert.ToByte(tmpstr[1]);
							packages.Note.version.Revision = 0;
							packages.Note.version.Build = 0;
						}
						if(tmpstr.Length > 2)
							packages.Note.version.Revision = Convert.ToByte(tmpstr[2]);
						if(tmpstr.Length > 3)
							packages.Note.version.Build = Convert.ToByte(tmpstr[3]);


					
						// Hashtable.Add throws on a duplicate target. The exception is caught
						// below and returned as the error, so packages after it are not loaded.
						mPackageList.Add(packages.Package.target, packages);
					}
				}

			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return "GetPackageInfo: " + ex.Message;
			}
			return null;

		}

		#region Update


		/// <summary>
		/// Reads at most 1024 characters with the reader's default UTF-8 decoding; a shorter file
		/// yields fewer characters. Returns null when the file is missing.
		/// </summary>
		public string GetDescriptionFromFlashBank1()
		{

			if(!File.Exists(ModelDescrptionPath))
			{
				return null;
			}
			FileStream fs = new FileStream(this.ModelDescrptionPath,FileMode.Open, FileAccess.Read);

			BinaryReader br = new BinaryReader(fs);
			
			char[] rData;

			rData = br.ReadChars(1024);

			string descriptionString = new string(rData);


			br.Close();

			fs.Close();

			return descriptionString;
		}

		/// <summary>
		/// Expects "DESC_START" on the first line and returns the second space-separated token
		/// after the colon on the next line: "key: H6" splits into "" and "H6". With CRLF line
		/// ends, the first line keeps its '\r' and the header check fails.
		/// </summary>
		public string GetDetectedModelName()
		{			
			if(!File.Exists(ModelDescrptionPath))
			{
				return null;
			}
			FileStream fs = new FileStream(this.ModelDescrptionPath,FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fs);			
			char[] rData;
			rData = br.ReadChars(1024);
			string descriptionString = new string(rData);

			string[] lineString =  descriptionString.Split('\n');

			if(lineString[0] != "DESC_START")
			{
				return null;
			}

			string[] temModelname = lineString[1].Split(':');
			string[] modelname = temModelname[1].Split(' ');
			br.Close();
			fs.Close();

			return modelname[1];
			
		}


		public string GetDetectedRelease()
		{
			if(!File.Exists(ModelDescrptionPath))
			{
				return null;
			}
			FileStream fs = new FileStream(this.ModelDescrptionPath,FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fs);			
			char[] rData;
			rData = br.ReadChars(1024);
			string descriptionString = new string(rData);

			string[] lineString =  descriptionString.Split('\n');

			if(lineString[0] != "DESC_START")
			{
				return null;
			}
			
			string[] temrelease = lineString[2].Split(':');
			string[] release = temrelease[1].Split(' ');
			br.Close();
			fs.Close();


		
			return release[1];
			
		}

		/// <summary>
		/// Returns -1 when the file is missing and 0 without the header; otherwise the line count
		/// minus three header lines and two trailing lines. For eight lines it gives 3, the same
		/// device lines (indices 3 to 5) that GetDetectedVersion scans.
		/// </summary>
		public int GetDetectedDeivceCount()
		{			
			if(!File.Exists(ModelDescrptionPath))
			{
				return -1;
			}
			FileStream fs = new FileStream(this.ModelDescrptionPath,FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fs);			
			char[] rData;

			rData = br.ReadChars(1024);

			string descriptionString = new string(rData);

			string[] lineString =  descriptionString.Split('\n');

			if(lineString[0] != "DESC_START")
			{
				return 0;
			}

			br.Close();
			fs.Close();

			return lineString.Length - 5;
			
		}

		/// <summary>
		/// pos is zero-based and counts from the fourth line; an index past the last line throws
		/// IndexOutOfRangeException.
		/// </summary>
		public string GetDetectedDevice(int pos)
		{			
			if(!File.Exists(ModelDescrptionPath))
			{
				return null;
			}
			FileStream fs = new FileStream(this.ModelDescrptionPath,FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fs);			
			char[] rData;

			rData = br.ReadChars(1024);

			string descriptionString = new string(rData);

			string[] lineString =  descriptionString.Split('\n');

			if(lineString[0] != "DESC_START")
			{
				return null;
			}
			string[] temDevice = lineString[3 + pos].Split(':');
			string[] Device = temDevice[1].Split(' ');
			br.Close();
			fs.Close();

			return Device[1];
			
		}


		public VersionInfo GetDetectedVersion(string deviceName)
		{
			if(!File.Exists(ModelDescrptionPath))
			{
				return null;
			}
			FileStream fs = new FileStream(this.ModelDescrptionPath,FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fs);
			VersionInfo detectedVersion = new VersionInfo();
			char[] rData;

			rData = br.ReadChars(1024);

			string descriptionString = new string(rData);

			string[] lineString =  descriptionString.Split('\n');

			if(lineString[0] != "DESC_START")
			{
				return null;
			}


			for(int descpos = 3; descpos < lineString.Length - 2; descpos++)
			{
				string[] temDevice = lineString[descpos].Split(':');
				string[] Device = temDevice[1].Split(' ');
				if(Device[1] == deviceName)
				{							
					detectedVersion.AbsPos = Convert.ToByte(Device[0]);
					string[] version = Device[2].Split('.');
					detectedVersion.Major = Convert.ToByte(version[0]);
					detectedVersion.Minor = Convert.ToByte(version[1]);
					detectedVersion.Revision = Convert.ToByte(version[2]);
					// Each part must fit in a byte and the version needs four parts, or Convert or
					// the index throws.
					detectedVersion.Build = Convert.ToByte(version[3]);
				}
			}
			br.Close();
			fs.Close();

			return detectedVersion;
		}

		#endregion
		#endregion
	}
}

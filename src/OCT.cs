/*
 * Wraps an OCT measurement device as a framework Device and forwards calls to a driver chosen by
 * the configuration. DoActivate reads the OCTConfig, decides whether to simulate, creates the
 * driver for the configured type and opens it. DoDeactivate disconnects the driver and drops it.
 * The only shared state is _OCT, which every public call checks together with IsActivated,
 * returning a fixed fallback value when either check fails. SaveMetaData stands apart from the
 * driver and writes an XML metadata file built from a list of weld types.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml;
using Aurora.Api;
using Aurora.Api.Devices;
using AuroraOCT.EVRARIA;
using Aurora.Api.Manager;

namespace AuroraOCT
{
    public class OCT : Device
    {
        /// <summary>
        /// Driver instance. It is null until a non-simulated activation creates one, and null again
        /// after deactivation, so every forwarder checks it first.
        /// </summary>
        private IOCT _OCT;
        /// <summary>
        /// Simulation flag from the constructor. Activation ORs it with the config flag, so either
        /// one can force simulation.
        /// </summary>
        private readonly bool _IsSimulBySetting;

        private Logger Log = new Logger("OCT");

        public OCT(string deviceId, bool isSimul)
        {
            _IsSimulBySetting = isSimul;
            DeviceId = deviceId;
        }

        public OCTConfig Config { get; set; }

        /// <summary>
        /// The config must be an OCTConfig. Otherwise the as-cast yields null and reading
        /// Config.IsSimul throws.
        /// </summary>
        protected override int DoActivate(IDeviceConfig config)
        {
            Config = config as OCTConfig;

            IsSimul = Config.IsSimul || _IsSimulBySetting;

            // Simulation reports success without creating a driver, so _OCT stays null and every
            // forwarder returns its fallback value.
            if (IsSimul)
            {
                return (int)ErrCode.OK;
            }

            // Only EVRARIA_LDD700 builds a driver. ETC leaves _OCT null, so activation returns -1.
            switch (Config.Type)
            {
                case eOCTType.EVRARIA_LDD700:
                    _OCT = new LDD700(DeviceId, IsSimul);
                    break;
                case eOCTType.ETC:
                    break;
            }

            if (_OCT == null) return -1;

            // The driver's Open result becomes the activation result.
            return _OCT.Open(Config);

        }

        /// <summary>
        /// Clearing _OCT after DisConnect makes later calls fail at their guards. Deactivation
        /// returns OK even when no driver existed.
        /// </summary>
        protected override int DoDeactivate()
        {
            if (_OCT != null)
            {
                _OCT.DisConnect();
                _OCT = null;
            }
            return (int)ErrCode.OK;
        }

        /// <summary>
        /// The loop count comes from MetaDataWeldName, while MetaDataWeldType is read at the same
        /// indexes. The type list therefore needs at least as many entries; a shorter list throws
        /// an out-of-range exception, which is caught and logged, and no file is written.
        /// </summary>
        public void SaveMetaData(List<string> MetaDataWeldName, List<string> MetaDataWeldType, List<int> MetaDataWeldCoordinateID)
        {
            try
            {
                // If DATA_PATH is missing from the app settings, Get returns null and Path.Combine
                // throws. The catch below logs this and no file is saved.
                string BaseDataPath = ConfigurationManager.AppSettings.Get("DATA_PATH");
                string ScannerDatapath = Path.Combine(BaseDataPath, "_device", "_scanner", "Record", "Metadata");
                // The timestamp has one-second resolution, so two calls in the same second target
                // the same path and the later save overwrites the earlier one. The folder is not
                // created here, so a missing folder makes Save throw into the catch.
                string Metafilepath = ScannerDatapath + string.Format("\\Metadata_{0}.xml", DateTime.Now.ToString("yyyyMMdd_HHmmss"));

                var dom = new XmlDocument();

                XmlDeclaration xmldecl;
                xmldecl = dom.CreateXmlDeclaration("1.0", "utf-8", null);
                // Add the new node to the document.
                XmlElement root = dom.DocumentElement;
                // DocumentElement is still null at this point, so the declaration is simply
                // appended and becomes the first node, ahead of the MetaData root added next.
                dom.InsertBefore(xmldecl, root);

                XmlElement NodeMetaData = dom.CreateElement(string.Empty, "MetaData", string.Empty);
                dom.AppendChild(NodeMetaData);

                XmlElement NodeFileVersion = dom.CreateElement(string.Empty, "FileVersion", string.Empty);
                NodeFileVersion.InnerText = "1.0";
                NodeMetaData.AppendChild(NodeFileVersion);

                XmlElement NodeFileType = dom.CreateElement(string.Empty, "FileType", string.Empty);
                NodeFileType.InnerText = "Path Metadata";
                NodeMetaData.AppendChild(NodeFileType);

                // The scanner, workspace and sequence fields are fixed literals. Only the Welds
                // list depends on the arguments.
                XmlElement NodeScannerProperties = dom.CreateElement(string.Empty, "ScannerProperties", string.Empty);
                NodeMetaData.AppendChild(NodeScannerProperties);

                XmlElement NodeSN = dom.CreateElement(string.Empty, "SN", string.Empty);
                NodeSN.InnerText = "00000000";
                NodeScannerProperties.AppendChild(NodeSN);

                XmlElement NodeModel = dom.CreateElement(string.Empty, "Model", string.Empty);
                NodeModel.InnerText = "YLPN-1-200";
                NodeScannerProperties.AppendChild(NodeModel);

                XmlElement NodeFocalLength = dom.CreateElement(string.Empty, "FocalLength-mm", string.Empty);
                NodeFocalLength.InnerText = "254";
                NodeScannerProperties.AppendChild(NodeFocalLength);

                XmlElement NodeXFOV = dom.CreateElement(string.Empty, "XFOV-mm", string.Empty);
                NodeXFOV.InnerText = "110";
                NodeScannerProperties.AppendChild(NodeXFOV);

                XmlElement NodeYFOV = dom.CreateElement(string.Empty, "YFOV-mm", string.Empty);
                NodeYFOV.InnerText = "110";
                NodeScannerProperties.AppendChild(NodeYFOV);

                XmlElement NodeWorkspaceInfo = dom.CreateElement(string.Empty, "WorkspaceInfo", string.Empty);
                NodeMetaData.AppendChild(NodeWorkspaceInfo);

                XmlElement NodeWorkspaceName = dom.CreateElement(string.Empty, "WorkspaceName", string.Empty);
                NodeWorkspaceName.InnerText = "Untitled Job 1";
                NodeWorkspaceInfo.AppendChild(NodeWorkspaceName);

                XmlElement NodeSequences = dom.CreateElement(string.Empty, "Sequences", string.Empty);
                NodeMetaData.AppendChild(NodeSequences);

                XmlElement NodeSequence = dom.CreateElement(string.Empty, "Sequence", string.Empty);
                NodeSequences.AppendChild(NodeSequence);

                XmlElement NodeSequenceName = dom.CreateElement(string.Empty, "SequenceName", string.Empty);
                NodeSequenceName.InnerText = "Sequence 20240830_112708";
                NodeSequence.AppendChild(NodeSequenceName);

                XmlElement NodeSequenceNumber = dom.CreateElement(string.Empty, "SequenceNumber", string.Empty);
                NodeSequenceNumber.InnerText = "1";
                NodeSequence.AppendChild(NodeSequenceNumber);

                XmlElement NodeSequenceGUID = dom.CreateElement(string.Empty, "SequenceGUID", string.Empty);
                NodeSequenceGUID.InnerText = "D9796637E693E79CF68A24B683E4128A";
                NodeSequence.AppendChild(NodeSequenceGUID);

                XmlElement NodeSequenceCoordinateID = dom.CreateElement(string.Empty, "SequenceCoordinateID", string.Empty);
                NodeSequenceCoordinateID.InnerText = "1";
                NodeSequence.AppendChild(NodeSequenceCoordinateID);

                XmlElement NodeWelds = dom.CreateElement(string.Empty, "Welds", string.Empty);
                NodeSequence.AppendChild(NodeWelds);

                // WeldCount numbers only the welds actually written, starting at 1. For example,
                // types Line, Dot, Arc give Line1 with ID 1 and GUID suffix 0000, skip the Dot,
                // then Arc2 with ID 2 and GUID suffix 0002. The GUID uses the raw index, while the
                // name and ID use the count.
                int WeldCount = 1;
                for (int i = 0; i < MetaDataWeldName.Count; i++)
                {
                    // The comparison is exact and case-sensitive, and a "Dot" entry produces no
                    // Weld element at all.
                    if (MetaDataWeldType[i] == "Dot")
                    {
                        continue;
                    }
                    XmlElement NodeWeld = dom.CreateElement(string.Empty, "Weld", string.Empty);
                    NodeWelds.AppendChild(NodeWeld);

                    XmlElement NodeWeldName = dom.CreateElement(string.Empty, "WeldName", string.Empty);
                    NodeWeldName.InnerText = MetaDataWeldType[i] + WeldCount.ToString();
                    NodeWeld.AppendChild(NodeWeldName);

                    XmlElement NodeWeldType = dom.CreateElement(string.Empty, "WeldType", string.Empty);
                    NodeWeldType.InnerText = MetaDataWeldType[i];
                    NodeWeld.AppendChild(NodeWeldType);

                    XmlElement NodeWeldGUID = dom.CreateElement(string.Empty, "WeldGUID", string.Empty);
                    // Only Line and Arc get GUID text: a type-specific prefix plus the index
                    // padded to four digits. Indexes above 9999 print in full. Any other type gets
                    // an empty WeldGUID element.
                    if (MetaDataWeldType[i] == "Line")
                        NodeWeldGUID.InnerText = "9E21B74F037FF2D2F49EDFF074C4" + string.Format("{0:0000}", i);
                    else if (MetaDataWeldType[i] == "Arc")
                        NodeWeldGUID.InnerText = "1025F018081490012874FB1D63D5" + string.Format("{0:0000}", i);
                    NodeWeld.AppendChild(NodeWeldGUID);

                    XmlElement NodeSequenceWeldID = dom.CreateElement(string.Empty, "WeldCoordinateID", string.Empty);
                    // The post-increment writes the current count, then advances it for the next
                    // written weld.
                    NodeSequenceWeldID.InnerText = (WeldCount++).ToString();
                    NodeWeld.AppendChild(NodeSequenceWeldID);

                    XmlElement NodeWeldIndeterminateStartTime = dom.CreateElement(string.Empty, "WeldIndeterminateStartTime", string.Empty);
                    NodeWeldIndeterminateStartTime.InnerText = "True";
                    NodeWeld.AppendChild(NodeWeldIndeterminateStartTime);
                }

                // Any failure above ends in the catch, and the method returns nothing, so the log
                // is the only trace of a failed save.
                dom.Save(Metafilepath);
            }
            catch (Exception e)
            {
                Log.E(e.Message, "SaveMetaData");
            }

        }

        /// <summary>
        /// This and the following forwarders need an activated device and an existing driver.
        /// Otherwise they return their fallback without contacting the device.
        /// </summary>
        public int AddWorkPieceID(string strID)
        {
            if (!IsActivated || _OCT == null)
                return -1;

            return _OCT.AddWorkPieceID(strID);
        }

        public int CheckWorkPieceID(String strID)
        {
            if (!IsActivated || _OCT == null)
                return -1;

            return _OCT.CheckWorkPieceID(strID);
        }

        /// <summary>
        /// Unlike the other forwarders, this one checks only that a driver exists, not IsActivated.
        /// </summary>
        public int Open(OCTConfig Config)
        {
            if (_OCT == null)
                return -1;

            return _OCT.Open(Config);
        }

        public bool GetConnected()
        {
            if (!IsActivated || _OCT == null)
                return false;

            return _OCT.GetConnected();
        }

        public string GetResult()
        {
            if (!IsActivated || _OCT == null)
                return "";

            return _OCT.GetResult();
        }

        /// <summary>
        /// Unlike DoDeactivate, this keeps _OCT, so later calls still reach the driver.
        /// </summary>
        public void DisConnect()
        {
            if (!IsActivated || _OCT == null)
                return;

            _OCT.DisConnect();
        }

        public int EnterRemoteMode(int Timeout)
        {
            if (!IsActivated || _OCT == null)
                return -1;

            return _OCT.EnterRemoteMode(Timeout);
        }

        public int GetStatus()
        {
            if (!IsActivated || _OCT == null)
                return -1;

            return _OCT.GetStatus();
        }

        public int SetRemoteControl(int RemoteMode)
        {
            if (!IsActivated || _OCT == null)
                return -1;

            return _OCT.SetRemoteControl(RemoteMode);
        }

        public int SetProgram(int nProgram)
        {
            if (!IsActivated || _OCT == null)
                return -1;

            return _OCT.SetProgram(nProgram);
        }

        public int GetRemoteControl()
        {
            if (!IsActivated || _OCT == null)
                return -1;
            
            return _OCT.GetRemoteControl();
        }

        /// <summary>
        /// The KHD string getters fall back to "0" rather than an empty string.
        /// </summary>
        public string GetKHD_AVG()
        {
            if (!IsActivated || _OCT == null)
                return "0";

            return _OCT.GetKHD_AVG();
        }

        public string GetKHD_MIN()
        {
            if (!IsActivated || _OCT == null)
                return "0";

            return _OCT.GetKHD_MIN();
        }

        public string GetKHD_MAX()
        {
            if (!IsActivated || _OCT == null)
                return "0";

            return _OCT.GetKHD_MAX();
        }

        public string GetKHD_LowSum()
        {
            if (!IsActivated || _OCT == null)
                return "0";

            return _OCT.GetKHD_LowSum();
        }

        public string GetKHD_HighSum()
        {
            if (!IsActivated || _OCT == null)
                return "0";

            return _OCT.GetKHD_HighSum();
        }

        /// <summary>
        /// Callers must handle null when the device is inactive.
        /// </summary>
        public List<string> GetKHD_Total()
        {
            if (!IsActivated || _OCT == null)
                return null;

            return _OCT.GetKHD_Total();
        }

        /// <summary>
        /// The inactive case returns -17000 with an empty serial, a different code from the -1 used
        /// elsewhere.
        /// </summary>
        public int get_serial_number(in string strCheckSerialNumber, out string strSerialNumber)
        {
            if (!IsActivated || _OCT == null)
            {
                strSerialNumber = "";
                return -17000;
            }

            return _OCT.get_serial_number(in strCheckSerialNumber, out strSerialNumber);
        }

        public int get_serial_number(out string strSerialNumber)
        {
            if (!IsActivated || _OCT == null)
            {
                strSerialNumber = "";
                return -17000;
            }

            return _OCT.get_serial_number(out strSerialNumber);
        }

        public int clear_serial_number()
        {
            if (!IsActivated || _OCT == null)
                return -1;

            return _OCT.clear_serial_number();
        }

        public int clear_serial_number(int nSerialNumber)
        {
            if (!IsActivated || _OCT == null)
                return -1;

            return _OCT.clear_serial_number(nSerialNumber);
        }

        public int start_software()
        {
            if (!IsActivated || _OCT == null)
                return -1;

            return _OCT.start_software();
        }

        public int set_sequence_file(string SeqFileName)
        {
            if (!IsActivated || _OCT == null)
                return -1;

            return _OCT.set_sequence_file(SeqFileName);
        }

        public int start(string strFileName)
        {
            if (!IsActivated || _OCT == null)
                return -1;

            return _OCT.start(strFileName);
        }

        public int stop()
        {
            if (!IsActivated || _OCT == null)
                return -1;

            return _OCT.stop();
        }

        public int get_last_seqeunce_result(out string strResult)
        {
            if (!IsActivated || _OCT == null)
            {
                strResult = "";
                return -1;
            }

            return _OCT.get_last_seqeunce_result(out strResult);
        }

        /// <summary>
        /// The inactive case returns 3 with a null list, as get_last_job_fail_codes below also
        /// does.
        /// </summary>
        public int get_last_job_result(out List<string> lsResult)
        {
            if (!IsActivated || _OCT == null)
            {
                lsResult = null;
                return 3;
            }

            return _OCT.get_last_job_result(out lsResult);
        }

        public int get_last_job_fail_codes(out List<string> lsResult)
        {
            if (!IsActivated || _OCT == null)
            {
                lsResult = null;
                return 3;
            }

            return _OCT.get_last_job_fail_codes(out lsResult);
        }

        public int get_system_state(out string strResult)
        {
            if (!IsActivated || _OCT == null)
            {
                strResult = "";
                return -1;
            }

            return _OCT.get_system_state(out strResult);
        }
    }
}

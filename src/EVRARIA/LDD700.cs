/*
 * Drives a device over a socket with a line-based text protocol, and exposes it through the public
 * methods at the top of the class. Each high-level call goes through one of the snake_case command
 * wrappers. A wrapper builds a line with MakeSendCommand, exchanges it through
 * SendAndRecieveCommand under _lockObject, and converts the reply text into ints, bools, enums or
 * lists. The first line of a reply is a status word mapped to an eLDDErr value, and callers treat
 * a return of 0 as success. The GetKHD_ methods at the end fetch KHD metric lists from the last
 * job and reduce them to an average, minimum, maximum or sum, skipping entries marked "X". The
 * constant classes after LDD700 hold the command words, status words, metric codes and job
 * parameter names that these methods send and compare against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

using Aurora.Api.Devices;
using System.Runtime.CompilerServices;

namespace AuroraOCT.EVRARIA
{
    /// <summary>
    /// Result of the last sequence, as produced by the enum overload of get_last_seqeunce_result;
    /// any reply text it does not recognise becomes X.
    /// </summary>
    public enum eLDDResult : byte
    {
        OK = 0,
        NOK = 1,
        NOQA = 2,
        X = 3
    }

    /// <summary>
    /// The socket transport (Connect, Close, IsConnected, SendAndRecieve, Recieve) comes from
    /// SocketConn, and every command in this class is built on those calls.
    /// </summary>
    public class LDD700 : SocketConn, IOCT
    {
        /// <summary>
        /// Socket settings stored by the last non-simulated Open; it stays unset until such a call
        /// is made.
        /// </summary>
        private SocketConnConfig config;
        /// <summary>
        /// Held by Open, DisConnect, GetConnected and every SendAndRecieveCommand overload. This
        /// keeps a command and its reply, including the optional second read, from interleaving
        /// with another thread's command or with a connect or close.
        /// </summary>
        private readonly Object _lockObject = new object();

        public LDD700(string deviceid, bool isSimul) : base(deviceid, isSimul)
        {
        }

        /// <summary>
        /// In simulation mode this returns 0 without touching the socket or storing the config;
        /// otherwise it returns whatever Connect reports.
        /// </summary>
        public int Open(AuroraOCT.OCTConfig Config)
        {
            if (Config.IsSimul) return 0;

            lock (_lockObject)
            {
                config = Config.SocketConfig;

                return Connect(config);
            }
        }

        /// <summary>
        /// Takes the same lock as the command exchange, so a close waits for any command that is in
        /// flight.
        /// </summary>
        public void DisConnect()
        {
            lock (_lockObject)
            {
                Close();
            }
        }

        public bool GetConnected()
        {
            lock (_lockObject)
            {
                return IsConnected();
            }
        }

        /// <summary>
        /// Returns the payload of get_last_job_result on a 0 status and an empty string for every
        /// other status, so a failed query and an empty result look the same to the caller.
        /// </summary>
        public string GetResult()
        {
            int nRet = -1;
            string result = "";

            nRet = get_last_job_result(out result);
            if (nRet == 0)
            {
                return result;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// A non-zero status yields 0, which is also the code get_error reports when the device
        /// answers NAV, so 0 means either no error or no usable answer.
        /// </summary>
        public int GetAlarm()
        {
            int nRet = 0;
            int ecode = 0;

            nRet = get_error(out ecode);
            if (nRet == 0)
            {
                return ecode;
            }
            else
            {
                return 0;
            }
        }

        public int GetEnable()
        {
            return 0;
        }

        /// <summary>
        /// Returns 0, 1 or 2 for off, job mode and sequence mode as decoded by get_remote_mode, or
        /// -1 when the query itself returns a non-zero status.
        /// </summary>
        public int GetRemoteControl()
        {
            int nRet = 0;
            int nRemote = 0;

            nRet = get_remote_mode(out nRemote);
            if (nRet == 0)
            {
                return nRemote;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Maps the state text to 1 for "Ready for Command", 2 for "Waiting for Trigger" and 0 for
        /// any other state, with -1 when the query fails. The comparison is exact and
        /// case-sensitive, so a reply with extra spaces maps to 0.
        /// </summary>
        public int GetStatus()
        {
            int nRet = 0;
            string status = "";

            nRet = get_system_state(out status);
            if (nRet == 0)
            {
               if(status == "Ready for Command")
                  return 1;
               else if(status == "Waiting for Trigger")
                  return 2;
               else
                  return 0;
            }
            else
            {
               return -1;
            }
        }

        public int GetJobComplete()
        {
            return 0;
        }

        /// <summary>
        /// Starts the program in the given slot; for 3 the line sent is "Start 3\r\n".
        /// </summary>
        public int SetProgram(int nProgram)
        {
            return start(nProgram);
        }

        /// <summary>
        /// Returns the status of add_serial_number; the device's reply text is not returned.
        /// </summary>
        public int AddWorkPieceID(string strID)
        {
            return add_serial_number(strID);
        }

        /// <summary>
        /// Sends get_serial_number with the ID as its argument, and succeeds only when the returned
        /// text equals strID exactly. A negative status from the exchange gives -1 before any
        /// comparison is made.
        /// </summary>
        public int CheckWorkPieceID(string strID)
        {
            string serial;
            if (get_serial_number(strID, out serial) < 0)
            {
                return -1;
            }

            if (string.Compare(strID, serial) == 0)
                return 0;
            else
                return -1;
        }

        /// <summary>
        /// Only 1 (job) and 2 (sequence) are sent; any other value comes back as eLDDErr.INV
        /// without any traffic.
        /// </summary>
        public int SetRemoteControl(int RemoteMode)
        {
            return set_remote_mode_type(RemoteMode);
        }

        /// <summary>
        /// The timeout is passed on as the -t option of enter_remote_mode.
        /// </summary>
        public int EnterRemoteMode(int Timeout)
        {
            return enter_remote_mode(Timeout);
        }
        #region LDD700 API

        /* Serial Number Commands
         * add_serial_number
         * get_serial_number
         * clear_serial_number
         */
        public int add_serial_number(string strSerialNumber)
        {
            // The reply text is discarded and only the status code is returned.
            string rxOut;
            return SendAndRecieveCommand(LDDCommand.ADD_SERIAL_NUMBER, strSerialNumber, out rxOut);
        }

        /// <summary>
        /// strSerialNumber gets the payload only on a 0 status and an empty string otherwise.
        /// </summary>
        public int get_serial_number(out string strSerialNumber)
        {
            int nRes = 0;
            string strOut;

            nRes = SendAndRecieveCommand(LDDCommand.GET_SERIAL_NUMBER, out strOut);
            if (nRes == 0)
                strSerialNumber = strOut;
            else
                strSerialNumber = "";

            return nRes;
        }

        /// <summary>
        /// Same as the overload above, but strCheckSerialNumber is sent as the command argument, as
        /// CheckWorkPieceID does.
        /// </summary>
        public int get_serial_number(in string strCheckSerialNumber, out string strSerialNumber)
        {
            int nRes = 0;
            string rxOut;

            nRes = SendAndRecieveCommand(LDDCommand.GET_SERIAL_NUMBER, strCheckSerialNumber, out rxOut);
            if (nRes == 0)
                strSerialNumber = rxOut;
            else
                strSerialNumber = "";

            return nRes;
        }

        /// <summary>
        /// Sends the command with no argument; the overload below adds the -e option.
        /// </summary>
        public int clear_serial_number()
        {
            string rxOut;

            return SendAndRecieveCommand(LDDCommand.CLEAR_SERIAL_NUMBER, out rxOut);
        }

        /// <summary>
        /// The number is sent as the -e option, so 5 becomes "clear_serial_number -e 5\r\n".
        /// </summary>
        public int clear_serial_number(int nSerialNumber)
        {
            string rxOut;

            return SendAndRecieveCommand(LDDCommand.CLEAR_SERIAL_NUMBER, string.Format("-e {0}", nSerialNumber), out rxOut);
        }

        /* Live Reference Position
         * get_lv_ref_plane_pos
         * set_lv_ref_plane_pos
         */
        public int get_lv_ref_plane_pos(out int nRef_Plane_Pos)
        {
            // On a 0 status the payload is parsed with Convert.ToInt32, which throws a
            // FormatException on non-numeric text. Any other status reports the position as 0.
            int nRes = 0;
            string strOut;

            nRes = SendAndRecieveCommand(LDDCommand.GET_LIVE_REF_PLANE_POS, out strOut);
            if (nRes == 0)
                nRef_Plane_Pos = Convert.ToInt32(strOut);
            else
                nRef_Plane_Pos = 0;

            return nRes;
        }

        /// <summary>
        /// The position is sent as decimal text, e.g. 4096 becomes "set_lv_ref_plane_pos 4096\r\n".
        /// </summary>
        public int set_lv_ref_plane_pos(int nRef_Plane_Pos)
        {
            string strOut;

            return SendAndRecieveCommand(LDDCommand.SET_LIVE_REF_PLANE_POS, nRef_Plane_Pos.ToString(), out strOut);
        }

        /* Error
         * get_error
         * clear_error
         */
        public int get_error(out int nErrorCode)
        {
            // A NAV reply is treated as "no active error" and returns 0 with code 0. An ACK reply
            // returns 0 and the parsed code. Every other status, including a failed exchange, is
            // collapsed to 2 with code 0.
            int nRes = 0;
            string rxOut;

            nRes = SendAndRecieveCommand(LDDCommand.GET_ERROR, out rxOut);
            if (nRes == (int)eLDDErr.NAV)
            {
                nRes = 0;
                nErrorCode = 0;
            }
            else if (nRes == 0)
            {
                nRes = 0;
                rxOut.Replace("\r\n", "");
                nErrorCode = Convert.ToInt32(rxOut);
            }
            else
            {
                nRes = 2;
                nErrorCode = 0;
            }

            return nRes;
        }

        /// <summary>
        /// Statuses are folded the same way as in get_error. NAV counts as cleared with a 0 return.
        /// An ACK whose payload is exactly "Unhandled Error" counts as not cleared, and any other
        /// ACK payload counts as cleared. Every other status returns 2 with bCleard false.
        /// </summary>
        public int clear_error(out bool bCleard)
        {
            int nRes = 0;
            string rxOut;

            nRes = SendAndRecieveCommand(LDDCommand.CLEAR_ERROR, out rxOut);
            if (nRes == (int)eLDDErr.NAV)
            {
                nRes = 0;
                bCleard = true;
            }
            else if (nRes == 0)
            {
                nRes = 0;

                if(rxOut.CompareTo("Unhandled Error") == 0) {
                    bCleard = false;
                }
                else
                {
                    bCleard = true;
                }
            }
            else
            {
                nRes = 2;
                bCleard = false;
            }

            return nRes;
        }

        /* Commands to Control Operator Point
         * start_software
         * exit_software
         * Restart_software
         * get_software_running
         * shutdown_computer
         * restart_computer
         */
        public int start_software()
        {
            string rxOut;

            return SendAndRecieveCommand(LDDCommand.START_SOFTWARE, out rxOut);
        }

        public int exit_software()
        {
            string rxOut;

            return SendAndRecieveCommand(LDDCommand.EXIT_SOFTWARE, out rxOut);
        }

        /// <summary>
        /// bRestarted depends only on the reply text and not on nRes; after a failed send the text
        /// is empty, so it is false.
        /// </summary>
        public int Restart_software(out bool bRestarted)
        {
            int nRes = 0;
            string rxOut;

            nRes = SendAndRecieveCommand(LDDCommand.RESTART_SOFTWARE, out rxOut);
            if (rxOut.CompareTo("Restarting Software") == 0)
            {
                bRestarted = true;
            }
            else
            {
                bRestarted = false;
            }

            return nRes;
        }

        /// <summary>
        /// bRunning is true only when the reply text is exactly "1", whatever status nRes holds.
        /// </summary>
        public int get_software_running(out bool bRunning)
        {
            int nRes = 0;
            string rxOut;

            nRes = SendAndRecieveCommand(LDDCommand.GET_SOFTWARE_RUNNING, out rxOut);
            if (rxOut.CompareTo("1") == 0)
            {
                bRunning = true;
            }
            else
            {
                bRunning = false;
            }

            return nRes;
        }

        public int shutdown_computer()
        {
            string rxOut;

            return SendAndRecieveCommand(LDDCommand.SHUTDOWN_COMPUTER, out rxOut);
        }

        public int restart_computer()
        {
            string rxOut;

            return SendAndRecieveCommand(LDDCommand.RESTART_COMPUTER, out rxOut);
        }

        /* Remote Mode Commands
         * set_sequence_file
         * get_remote_mode
         * set_remote_mode_type
         * enter_remote_mode
         * exit_remote_mode
         * start
         * stop
         * get_last_job_result
         * get_last_seqeunce_result
         * get_last_job_fail_codes
         * get_job_metric
         */
        public int set_sequence_file(string SeqFileName)
        {
            // The file name is sent as given, after a single space, with no quoting.
            string strOut;

            return SendAndRecieveCommand(LDDCommand.SET_SEQUENCE_FILE, SeqFileName, out strOut);
        }

        /// <summary>
        /// The reply text is decoded even when nRes is non-zero. Empty or unrecognised text, as
        /// after a failed send, is reported as 0 (OFF), so check the return value before trusting
        /// nRemoteMode.
        /// </summary>
        public int get_remote_mode(out int nRemoteMode)
        {
            int nRes = 0;
            string strOut;

            nRes = SendAndRecieveCommand(LDDCommand.GET_REMOTE_MODE, out strOut);

            if (strOut.CompareTo("OFF") == 0)
            {
                nRemoteMode = 0;
            }
            else if (strOut.CompareTo("Remote Job Mode") == 0)
            {
                nRemoteMode = 1;
            }
            else if (strOut.CompareTo("Remote Sequence Mode") == 0)
            {
                nRemoteMode = 2;
            }
            else
            {
                nRemoteMode = 0;
            }

            return nRes;
        }

        /// <summary>
        /// Translates 1 to "Job" and 2 to "Sequence", giving "set_remote_mode_type Job\r\n" for 1;
        /// any other value returns eLDDErr.INV without sending.
        /// </summary>
        public int set_remote_mode_type(int nRemoteMode)
        {
            string rxOut;
            string sendarg;

            if(nRemoteMode == 1)
            {
                sendarg = "Job";
            }
            else if (nRemoteMode == 2)
            {
                sendarg = "Sequence";
            }
            else
            {
                return (int)eLDDErr.INV;
            }

            return SendAndRecieveCommand(LDDCommand.SET_REMOTE_MODE, sendarg, out rxOut);
        }

        /// <summary>
        /// With the default value the line sent is "enter_remote_mode -t 30000\r\n".
        /// </summary>
        public int enter_remote_mode(int ntimeout = (30 * 1000))
        {
            string rxOut;
            string arg = string.Format("-t {0}",ntimeout);

            return SendAndRecieveCommand(LDDCommand.ENTER_REMOTE_MODE, arg, out rxOut);
        }

        public int exit_remote_mode()
        {
            string strOut;

            return SendAndRecieveCommand(LDDCommand.EXIT_REMOTE_MODE, out strOut);
        }

        /// <summary>
        /// Sends the slot number as text, e.g. 3 gives "Start 3\r\n"; the string overload below
        /// puts a file name in the same position.
        /// </summary>
        public int start(int nSlotNumber)
        {
            string strOut;

            return SendAndRecieveCommand(LDDCommand.START, nSlotNumber.ToString(), out strOut);
        }

        public int start(string strFileName)
        {
            string strOut;

            return SendAndRecieveCommand(LDDCommand.START, strFileName, out strOut);
        }

        /// <summary>
        /// The command word is "Stop" with a capital letter, as defined in LDDCommand.
        /// </summary>
        public int stop()
        {
            string strOut;

            return SendAndRecieveCommand(LDDCommand.STOP, out strOut);
        }

        /// <summary>
        /// The payload is split on "\n", empty pieces are dropped, and the second piece is
        /// returned. With a 0 status, an empty or whitespace-only payload returns eLDDErr.NAV and
        /// an empty result.
        /// </summary>
        public int get_last_job_result(out string strResult)
        {
            int nRes = 0;
            string rxOut = "";
            strResult = "";

            nRes = SendAndRecieveCommand(LDDCommand.GET_LAST_JOB_RESULT, out rxOut);
            List<string> lsOut = ParseReceiveMsgVer2(rxOut);
            if (nRes == 0)
            {
                if (rxOut == null || rxOut.Trim() == "")
                {
                    strResult = "";
                    return (int)eLDDErr.NAV;
                }

                strResult = lsOut[1];
            }
            else
            {
                strResult = "";
            }

            return nRes;
        }

        /// <summary>
        /// Uses the list exchange, whose element 0 is the status line, and copies entries from
        /// index 2 onward. Fewer than three lines returns eLDDErr.NAV with an empty list, and a
        /// non-zero status also leaves the list empty.
        /// </summary>
        public int get_last_job_result(out List<string> lsResult)
        {
            int nRes = 0;
            List<string> lsReceive;

            nRes = SendAndRecieveCommand(LDDCommand.GET_LAST_JOB_RESULT, out lsReceive);
            lsResult = new List<string>();

            if (nRes == 0)
            {
                if (lsReceive == null || lsReceive.Count < 3)
                    return (int)eLDDErr.NAV;

                for (int i = 2; i < lsReceive.Count; i++)
                {
                    lsResult.Add(lsReceive[i]);
                }
            }
            else
            {

            }

            return nRes;
        }

        /// <summary>
        /// Wraps the string overload. "OK", "NOQA", "NOK" and "X" map to their enum values, and
        /// anything else, including the empty text after a failed send, becomes X. The status code
        /// is passed through unchanged.
        /// </summary>
        public int get_last_seqeunce_result(out eLDDResult eResult)
        {
            string strOut;
            int nRes = get_last_seqeunce_result(out strOut);

            switch (strOut)
            {
                case LDDCommand.OK: eResult = eLDDResult.OK; break;
                case "NOQA": eResult = eLDDResult.NOQA; break;
                case LDDCommand.NOK: eResult = eLDDResult.NOK; break;
                case LDDCommand.X: eResult = eLDDResult.X; break;

                default: eResult = eLDDResult.X; break;

            }

            return nRes;
        }

        /// <summary>
        /// Parses the reply the same way as get_last_job_result(out string): it returns the second
        /// "\n"-separated piece, or NAV on an empty payload.
        /// </summary>
        public int get_last_seqeunce_result(out string strResult)
        {
            int nRes = 0;
            string rxOut = "";
            strResult = "";

            nRes = SendAndRecieveCommand(LDDCommand.GET_LAST_SEQ_RESULT, out rxOut);
            List<string> lsOut = ParseReceiveMsgVer2(rxOut);
            if (nRes == 0)
            {
                if (rxOut == null || rxOut.Trim() == "")
                {
                    strResult = "";
                    return (int)eLDDErr.NAV;
                }

                strResult = lsOut[1];
            }
            else
            {
                strResult = "";
            }

            return nRes;
        }

        /// <summary>
        /// Same shape as get_last_job_result(out List&lt;string&gt;): the status line is at index
        /// 0, entries from index 2 are copied, and fewer than three lines gives NAV.
        /// </summary>
        public int get_last_job_fail_codes(out List<string> lsResult)
        {
            int nRes = 0;
            List<string> lsReceive;

            nRes = SendAndRecieveCommand(LDDCommand.GET_LAST_JOB_FAIL_CODE, out lsReceive);
            lsResult = new List<string>();

            if (nRes == 0)
            {
                if (lsReceive == null || lsReceive.Count < 3)
                    return (int)eLDDErr.NAV;

                for (int i = 2; i < lsReceive.Count; i++)
                {
                    lsResult.Add(lsReceive[i]);
                }
            }
            else
            {

            }

            return nRes;
        }

        /// <summary>
        /// Builds "&lt;OmniWELD&gt;-&lt;metric&gt;", adding " -e N" when eSwitch is non-zero. For
        /// example, ("KHD", "FTAVG", 0) sends "get_last_job_metric KHD-FTAVG\r\n", and eSwitch 2
        /// appends " -e 2". The payload is split on "\n" without empty pieces, and every piece
        /// after the first is returned whatever status nRes holds.
        /// </summary>
        public int get_last_job_metric(string strOmniWELDCode, string strLDDMetricCode, out List<string> lsResult, int eSwitch = 0)
        {
            int nRes = 0;
            string rxOut = "";

            string strArg = string.Format("{0}-{1}{2}", strOmniWELDCode, strLDDMetricCode, (eSwitch == 0) ? "" : string.Format(" -e {0}", eSwitch));

            nRes = SendAndRecieveCommand(LDDCommand.GET_LAST_JOB_METRIC, strArg, out rxOut);
            lsResult = new List<string>();
            List<string> parseResult = ParseReceiveMsgVer2(rxOut);
            for (int _seek = 1; _seek < parseResult.Count; _seek++)
            {
                lsResult.Add(parseResult[_seek]);
            }

            return nRes;
        }
        /// <summary>
        /// Requests five KHD metrics in one call with the argument "-m
        /// KHD-FTAVG,KHD-FTMIN,KHD-FTMAX,KHD-QATDB,KHD-QATDA". Only the first entry carries the -m
        /// prefix, and the last has no trailing comma. Pieces are extracted as in the four-argument
        /// overload, and GetKHD_Total splits them again on commas.
        /// </summary>
        public int get_last_job_metric(out List<string> lsResult)
        {
            int nRes = 0;
            string rxOut = "";

            string strArg_KHD_FTAVG = string.Format("-m {0}-{1},", OmniWELD.KHD, LDDMetricCode.FTAVG);
            string strArg_KHD_FTMIN = string.Format("{0}-{1},", OmniWELD.KHD, LDDMetricCode.FTMIN);
            string strArg_KHD_FTMAX = string.Format("{0}-{1},", OmniWELD.KHD, LDDMetricCode.FTMAX);
            string strArg_KHD_QATDB = string.Format("{0}-{1},", OmniWELD.KHD, LDDMetricCode.QATDB);
            string strArg_KHD_QATDA = string.Format("{0}-{1}", OmniWELD.KHD, LDDMetricCode.QATDA);
            string strArg = strArg_KHD_FTAVG + strArg_KHD_FTMIN + strArg_KHD_FTMAX + strArg_KHD_QATDB + strArg_KHD_QATDA;

            nRes = SendAndRecieveCommand(LDDCommand.GET_LAST_JOB_METRIC, strArg, out rxOut);
            lsResult = new List<string>();
            List<string> parseResult = ParseReceiveMsgVer2(rxOut);
            for (int _seek = 1; _seek < parseResult.Count; _seek++)
            {
                lsResult.Add(parseResult[_seek]);
            }

            return nRes;
        }

        /* current status
         * get_system_state
         * get_waiting_for_trigger
         * get_ready_for_command
         * get_location_in_sequence
         * get_current_remote_acquisition
         * get_current_number_of_elements
         * get_last_number_of_elements
         */
        public int get_system_state(out string strResult)
        {
            // The raw state text goes straight to the caller; GetStatus compares it against two
            // fixed phrases.
            return SendAndRecieveCommand(LDDCommand.GET_SYSTEM_STATE, out strResult);
        }

        public int get_waiting_for_trigger(out string strResult)
        {
            return SendAndRecieveCommand(LDDCommand.GET_WAITING_FOR_TRIGGER, out strResult);
        }

        /// <summary>
        /// True only for the exact text "TRUE"; any other text, including the empty one after a
        /// failed send, gives false.
        /// </summary>
        public int get_waiting_for_trigger(out bool bResult)
        {
            string strResult = "";
            int nRes = get_waiting_for_trigger(out strResult);
            bResult = strResult == "TRUE";

            return nRes;
        }

        public int get_ready_for_command(out string strResult)
        {
            return SendAndRecieveCommand(LDDCommand.GET_READY_FOR_COMMAND, out strResult);
        }

        /// <summary>
        /// Same rule as get_waiting_for_trigger: only the exact text "TRUE" gives true.
        /// </summary>
        public int get_ready_for_command(out bool bResult)
        {
            string strResult = "";
            int nRes = get_ready_for_command(out strResult);
            bResult = strResult == "TRUE";

            return nRes;
        }

        public int get_location_in_sequence(out string strResult)
        {
            return SendAndRecieveCommand(LDDCommand.GET_LOCATION_IN_SEQ, out strResult);
        }

        /// <summary>
        /// Parses the position with Convert.ToInt32 on a 0 status and reports 0 otherwise.
        /// </summary>
        public int get_location_in_sequence(out int nResult)
        {
            string strResult = "";
            int nRes = get_location_in_sequence(out strResult);
            if (nRes == 0)
            {
                nResult = Convert.ToInt32(strResult);
            }
            else
            {
                nResult = 0;
            }

            return nRes;
        }

        /// <summary>
        /// When b_ioptions is set, the -i option is appended after the command word.
        /// </summary>
        public int get_current_remote_acquisition(out string strResult, bool b_ioptions = false)
        {
            int nRes = 0;

            if (b_ioptions == true)
            {
                nRes = SendAndRecieveCommand(LDDCommand.GET_CURRENT_REMOTE_ACQ," -i", out strResult);
            }
            else
            {
                nRes = SendAndRecieveCommand(LDDCommand.GET_CURRENT_REMOTE_ACQ, out strResult);
            }

            return nRes;
        }

        /// <summary>
        /// Always sends the command without the -i option, then parses the reply as an integer on a
        /// 0 status.
        /// </summary>
        public int get_current_remote_acquisition(out int nResult)
        {
            string strResult = "";
            int nRes = SendAndRecieveCommand(LDDCommand.GET_CURRENT_REMOTE_ACQ, out strResult);
            if (nRes == 0)
            {
                nResult = Convert.ToInt32(strResult);
            }
            else
            {
                nResult = 0;
            }

            return nRes;
        }

        /// <summary>
        /// When b_toptions is set, the -t option is appended after the command word.
        /// </summary>
        public int get_current_number_of_elements(out string strResult, bool b_toptions = false)
        {
            int nRes = 0;

            if (b_toptions == true)
            {
                nRes = SendAndRecieveCommand(LDDCommand.GET_CURRENT_NUMBER_OF_ELEMENTS, " -t", out strResult);
            }
            else
            {
                nRes = SendAndRecieveCommand(LDDCommand.GET_CURRENT_NUMBER_OF_ELEMENTS, out strResult);
            }

            return nRes;
        }

        /// <summary>
        /// Passes b_toptions on to the string overload, so the -t choice is kept before the reply
        /// is parsed as an integer.
        /// </summary>
        public int get_current_number_of_elements(out int nResult, bool b_toptions = false)
        {
            string strResult = "";
            int nRes = get_current_number_of_elements(out strResult, b_toptions);
            if (nRes == 0)
            {
                nResult = Convert.ToInt32(strResult);
            }
            else
            {
                nResult = 0;
            }

            return nRes;
        }

        public int get_last_number_of_elements(out string strResult)
        {
            return SendAndRecieveCommand(LDDCommand.GET_LAST_NUMBER_OF_ELEMENTS, out strResult);
        }

        /// <summary>
        /// Integer form of the query above; a non-zero status reports 0.
        /// </summary>
        public int get_last_number_of_elements(out int nResult)
        {
            string strResult = "";
            int nRes = get_last_number_of_elements(out strResult);
            if (nRes == 0)
            {
                nResult = Convert.ToInt32(strResult);
            }
            else
            {
                nResult = 0;
            }

            return nRes;
        }

        /* setting job file parameter
         * get_job_parameter
         * set_job_parameter
         */
        public int get_job_parameter(string strjobfile, string strParameter, out string strResult)
        {
            // Job file and parameter name are joined by one space, e.g. ("a.job", "WeldSpeed")
            // sends "get_job_parameter a.job WeldSpeed\r\n".
            string strArg = string.Format("{0} {1}",strjobfile, strParameter);

            return SendAndRecieveCommand(LDDCommand.GET_JOB_PARAMETER, strArg, out strResult);
        }

        /// <summary>
        /// Returns eLDDErr.INV for FileName before anything is sent; other parameters are read
        /// through the string overload and parsed as integers.
        /// </summary>
        public int get_job_parameter(string strjobfile, string strParameter, out int nResult)
        {
            if(strParameter == LDDGeneralPrameter.FileName)
            {
                //FileName parameter have string data type
                nResult = 0;

                return (int)eLDDErr.INV;
            }

            string strResult = "";
            int nRes = get_job_parameter(strjobfile, strParameter, out strResult);
            if (nRes == 0)
            {
                nResult = Convert.ToInt32(strResult);
            }
            else
            {
                nResult = 0;
            }

            return nRes;
        }

        public int set_job_parameter(string strjobfile, string strParameter, string strValue, out string strResult)
        {
            // The argument is job file, parameter name and value, each separated by one space.
            string strArg = string.Format("{0} {1} {2}", strjobfile, strParameter, strValue);

            return SendAndRecieveCommand(LDDCommand.SET_JOB_PARAMETER, strArg, out strResult);
        }

        /// <summary>
        /// Refuses FileName the same way as the integer get_job_parameter, then parses the payload
        /// of the set command's reply as an integer.
        /// </summary>
        public int set_job_parameter(string strjobfile, string strParameter, string strValue, out int nResult)
        {
            if (strParameter == LDDGeneralPrameter.FileName)
            {
                nResult = 0;

                return (int)eLDDErr.INV;
            }

            string strResult = "";
            int nRes = set_job_parameter(strjobfile, strParameter, strValue, out strResult);
            if (nRes == 0)
            {
                nResult = Convert.ToInt32(strResult);
            }
            else
            {
                nResult = 0;
            }

            return nRes;
        }
        #endregion

        #region LDD700 CMD
        /// <summary>
        /// Every command line ends with "\r\n"; the overloads differ only in how the argument after
        /// the single space is formatted.
        /// </summary>
        public string MakeSendCommand(string strCommand)
        {
            return strCommand + "\r\n";
        }

        public string MakeSendCommand(string strCommand, string strArgument)
        {
            return strCommand + " " + strArgument + "\r\n";
        }


        public string MakeSendCommand(string strCommand, int nArgument)
        {
            return strCommand + " " + nArgument.ToString() + "\r\n";
        }

        /// <summary>
        /// double.ToString() uses the current culture, so the decimal separator that is sent
        /// depends on the machine's locale settings.
        /// </summary>
        public string MakeSendCommand(string strCommand, double dArgument)
        {
            return strCommand + " " + dArgument.ToString() + "\r\n";
        }

        #endregion

        #region 통신 - 파싱
        /**
             * @brief Parse Receive Message
             * @param
             * @return Result message List
             */
        List<string> ParseReceiveMsg(string strTarget)
        {
            // Splits on "\r\n" and keeps empty pieces, so "ACK\r\n42\r\n" becomes ["ACK", "42",
            // ""] and a bare "ACK\r\n" becomes ["ACK", ""]. SendAndRecieveCommand relies on that
            // empty second piece to detect a payload that has not arrived yet.
            List<string> listResult = new List<string>();

            string[] strSplit = strTarget.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            foreach (string strTemp in strSplit)
            {
                listResult.Add(strTemp);
            }

            return listResult;
        }

        List<string> ParseReceiveMsgVer2(string strTarget)
        {
            // Splits on "\n" only and drops empty pieces, so "a\r\nb\r\n" becomes ["a\r", "b\r"]
            // and each piece keeps its trailing "\r".
            List<string> listResult = new List<string>();

            string[] strSplit = strTarget.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string strTemp in strSplit)
            {
                listResult.Add(strTemp);
            }

            return listResult;
        }
        #endregion

        #region 시버 통신 - Command 전송

        /**
        * @brief Send command and recieve mornitoring message
        * @param TxArg - Send Command
        * @return Recieved mornitoring message
        */
        private int SendAndRecieveCommand(string strCommand, string strArgument, out string strReceive)
        {
            // Sends "command argument\r\n", decodes the reply as UTF-8 and splits it into lines. A
            // failed send returns -1 with an empty payload.
            lock (_lockObject)
            {
                byte[] rxOut;
                string txTemp = MakeSendCommand(strCommand, strArgument);
                strReceive = "";

                if (SendAndRecieve(txTemp, out rxOut) == 0)
                {
                    string strTemp = System.Text.Encoding.UTF8.GetString(rxOut);
                    List<string> listRes = ParseReceiveMsg(strTemp);
                    if (listRes.Count < 0)
                        return 1;

                    int nResult = -1;
                    // Status words are compared exactly, so a lower-case or padded status falls
                    // through to NCK.
                    if (listRes[0].CompareTo(LDDCommand.ACK) == 0)
                        nResult = (int)eLDDErr.ACK;
                    else if (listRes[0].CompareTo(LDDCommand.INV) == 0)
                        nResult = (int)eLDDErr.INV;
                    else if (listRes[0].CompareTo(LDDCommand.NAV) == 0)
                        nResult = (int)eLDDErr.NAV;
                    else if (listRes[0].CompareTo(LDDCommand.NMM) == 0)
                        nResult = (int)eLDDErr.NMM;
                    else if (listRes[0].CompareTo(LDDCommand.NRM) == 0)
                        nResult = (int)eLDDErr.NRM;
                    else
                        nResult = (int)eLDDErr.NCK;

                    if (nResult == (int)eLDDErr.ACK)
                    {
                        // On ACK, a blank second line means the payload comes in a later packet.
                        // One more read with a 1000 timeout is made, and its first line becomes
                        // the payload: "ACK\r\n" followed by "17\r\n" yields "17". If that read
                        // fails, the payload stays empty.
                        if (listRes.Count > 1 && listRes[1].Trim() == "")
                        {
                            if (Recieve(ref rxOut, 1000) == 0)
                            {
                                strTemp = System.Text.Encoding.UTF8.GetString(rxOut);
                                List<string> listTemp = ParseReceiveMsg(strTemp);
                                strReceive = listTemp[0];
                            }
                        }
                        else
                        {
                            strReceive = listRes[1];
                        }
                    }
                    else
                    {
                        // On any non-ACK status the status line itself is handed back as the
                        // payload, which is why callers see text such as "NAV" in strReceive.
                        strReceive = listRes[0];
                    }

                    return nResult;
                }
                return -1;
            }
        }

        /// <summary>
        /// Same exchange as the overload above, for commands that take no argument.
        /// </summary>
        private int SendAndRecieveCommand(string strCommand, out string strReceive)
        {
            lock (_lockObject)
            {
                byte[] rxOut;
                string txTemp = MakeSendCommand(strCommand);
                strReceive = "";

                if (SendAndRecieve(txTemp, out rxOut) == 0)
                {
                    string strTemp = System.Text.Encoding.UTF8.GetString(rxOut);
                    List<string> listRes = ParseReceiveMsg(strTemp);
                    if (listRes.Count < 0)
                        return 1;

                    int nResult = -1;
                    if (listRes[0].CompareTo(LDDCommand.ACK) == 0)
                        nResult = (int)eLDDErr.ACK;
                    else if (listRes[0].CompareTo(LDDCommand.INV) == 0)
                        nResult = (int)eLDDErr.INV;
                    else if (listRes[0].CompareTo(LDDCommand.NAV) == 0)
                        nResult = (int)eLDDErr.NAV;
                    else if (listRes[0].CompareTo(LDDCommand.NMM) == 0)
                        nResult = (int)eLDDErr.NMM;
                    else if (listRes[0].CompareTo(LDDCommand.NRM) == 0)
                        nResult = (int)eLDDErr.NRM;
                    else
                        nResult = (int)eLDDErr.NCK;

                    if (nResult == (int)eLDDErr.ACK)
                    {
                        if (listRes.Count > 1 && listRes[1].Trim() == "")
                        {
                            if (Recieve(ref rxOut, 1000) == 0)
                            {
                                strTemp = System.Text.Encoding.UTF8.GetString(rxOut);
                                List<string> listTemp = ParseReceiveMsg(strTemp);
                                strReceive = listTemp[0];
                            }
                        }
                        else
                        {
                            strReceive = listRes[1];
                        }
                    }
                    else
                    {
                        strReceive = listRes[0];
                    }

                    return nResult;
                }
                return -1;
            }
        }

        /// <summary>
        /// Returns the whole reply split on "\r\n", with the status line at index 0, and never
        /// makes the follow-up read, so the list holds only what came in the first receive. The
        /// list is null when the send fails.
        /// </summary>
        private int SendAndRecieveCommand(string strCommand, out List<string> lsstrReceive)
        {
            lock (_lockObject)
            {
                byte[] rxOut;
                string txTemp = MakeSendCommand(strCommand);

                if (SendAndRecieve(txTemp, out rxOut) == 0)
                {
                    string strTemp = System.Text.Encoding.UTF8.GetString(rxOut);
                    lsstrReceive = ParseReceiveMsg(strTemp);
                    if (lsstrReceive.Count < 0)
                        return 1;

                    int nResult = -1;
                    if (lsstrReceive[0].CompareTo(LDDCommand.ACK) == 0)
                        nResult = (int)eLDDErr.ACK;
                    else if (lsstrReceive[0].CompareTo(LDDCommand.INV) == 0)
                        nResult = (int)eLDDErr.INV;
                    else if (lsstrReceive[0].CompareTo(LDDCommand.NAV) == 0)
                        nResult = (int)eLDDErr.NAV;
                    else if (lsstrReceive[0].CompareTo(LDDCommand.NMM) == 0)
                        nResult = (int)eLDDErr.NMM;
                    else if (lsstrReceive[0].CompareTo(LDDCommand.NRM) == 0)
                        nResult = (int)eLDDErr.NRM;
                    else
                        nResult = (int)eLDDErr.NCK;

                    return nResult;
                }
                lsstrReceive = null;
                return -1;
            }
        }

        /// <summary>
        /// Argument form of the list exchange above, with the same status mapping.
        /// </summary>
        private int SendAndRecieveCommand(string strCommand, string strArgument, out List<string> lsstrReceive)
        {
            lock (_lockObject)
            {
                byte[] rxOut;
                string txTemp = MakeSendCommand(strCommand, strArgument);

                if (SendAndRecieve(txTemp, out rxOut) == 0)
                {
                    string strTemp = System.Text.Encoding.UTF8.GetString(rxOut);
                    lsstrReceive = ParseReceiveMsg(strTemp);
                    if (lsstrReceive.Count < 1)
                        return 1;

                    int nResult = -1;
                    if (lsstrReceive[0].CompareTo(LDDCommand.ACK) == 0)
                        nResult = (int)eLDDErr.ACK;
                    else if (lsstrReceive[0].CompareTo(LDDCommand.INV) == 0)
                        nResult = (int)eLDDErr.INV;
                    else if (lsstrReceive[0].CompareTo(LDDCommand.NAV) == 0)
                        nResult = (int)eLDDErr.NAV;
                    else if (lsstrReceive[0].CompareTo(LDDCommand.NMM) == 0)
                        nResult = (int)eLDDErr.NMM;
                    else if (lsstrReceive[0].CompareTo(LDDCommand.NRM) == 0)
                        nResult = (int)eLDDErr.NRM;
                    else
                        nResult = (int)eLDDErr.NCK;

                    return nResult;
                }
                lsstrReceive = null;
                return -1;
            }
        }


        #endregion 

        #region 측정 결과 수신
        /**
        * @brief Get Mean Measurement data
        * @param
        * - Max : [Master Job/Program]/[LDD-Metric Code(FTAVG)]/
        * - Idx : 0 / 1 / 4 / 2
        */
        public string GetKHD_AVG()
        {
            // Averages every non-"X" entry of the last job's KHD FTAVG metric. ["10", "X", "20"]
            // gives 30 over 2 entries, "15". The sum is an integer but the divisor is a double, so
            // ["1", "2"] gives "1.5". Text that int.TryParse rejects counts as 0 and still counts
            // in the divisor.
            List<string> strGetDatas;
            string sRet = "";
            int nsum = 0;
            int nError = 0;
            //data collect
            int result = get_last_job_metric(OmniWELD.KHD, LDDMetricCode.FTAVG, out strGetDatas);
            for (int i = 0; i < strGetDatas.Count; i++)
            {
                if (strGetDatas[i].CompareTo("X") == 0)
                {
                    nError++; continue;
                }
                else
                {
                    int n;
                    int.TryParse(strGetDatas[i], out n);
                    nsum += n;
                }
            }
            double davg;
            // The divisor is the number of non-"X" entries; when it is zero, as with no entries or
            // only "X" entries, the result is "0".
            davg = strGetDatas.Count - nError;
            if (davg != 0)
            { sRet = (nsum / davg).ToString(); }
            else
            { sRet = "0"; }
            // The average is always computed, but it is returned only on a 0 status; any other
            // status gives "0".
            if (result == 0)
            {

                return sRet;
            }
            else
            {
                return "0";
            }
        }

        /**
         * \brief
         * \param
         * - Max : [Master Job/Program]/[LDD-Metric Code(FTMIN)]/
         * - Idx : 0 / 1 / 4 / 2
         */
        public string GetKHD_MIN()
        {
            List<string> strGetDatas;
            string sRet = "";
            int nResult = 0;
            bool bSeen = false;
            //data collect
            int result = get_last_job_metric(OmniWELD.KHD, LDDMetricCode.FTMIN, out strGetDatas);
            // The first numeric entry seeds the minimum, a genuine zero included: ["30", "X",
            // "12"] gives "12". If every entry is "X" the result is "0".
            for (int i = 0; i < strGetDatas.Count; i++)
            {
                if (strGetDatas[i].CompareTo("X") == 0)
                {
                }
                else
                {
                    int n;
                    int.TryParse(strGetDatas[i], out n);
                    if (nResult > n || !bSeen) { nResult = n; bSeen = true; }
                }
            }
            sRet = nResult.ToString();
            if (result == 0)
            {

                return sRet;
            }
            else
            {
                return "0";
            }
        }

        /**
         * \brief
         * \param
         * - Max : [Master Job/Program]/[LDD-Metric Code(FTMAX)]/
         * - Idx : 0 / 1 / 4 / 2
         */
        public string GetKHD_MAX()
        {
            // Mirror of GetKHD_MIN for the largest value: the first numeric entry seeds the
            // maximum, so all-negative lists work, and ["5", "X", "9"] gives "9".
            List<string> strGetDatas;
            string sRet = "";
            int nResult = 0;
            bool bSeen = false;
            //data collect
            int result = get_last_job_metric(OmniWELD.KHD, LDDMetricCode.FTMAX, out strGetDatas);
            for (int i = 0; i < strGetDatas.Count; i++)
            {
                if (strGetDatas[i].CompareTo("X") == 0)
                {
                }
                else
                {
                    int n;
                    int.TryParse(strGetDatas[i], out n);
                    if (nResult < n || !bSeen) { nResult = n; bSeen = true; }
                }
            }
            sRet = nResult.ToString();
            if (result == 0)
            {
                return sRet;
            }
            else
            {
                return "0";
            }
        }
        /**
         * \brief
         * \param
         * - Max : [Master Job/Program]/[LDD-Metric Code(QATDB)]/
         * - Idx : 0 / 1 / 4 / 2
         */
        public string GetKHD_LowSum()
        {
            // Sums every non-"X" entry of KHD QATDB, e.g. ["3", "X", "4"] gives "7"; unparseable
            // text counts as 0, and a non-zero status returns "0".
            List<string> strGetDatas;
            string sRet = "";
            int nResult = 0;
            //data collect
            int result = get_last_job_metric(OmniWELD.KHD, LDDMetricCode.QATDB, out strGetDatas);
            for (int i = 0; i < strGetDatas.Count; i++)
            {
                if (strGetDatas[i].CompareTo("X") == 0)
                {
                }
                else
                {
                    int n;
                    int.TryParse(strGetDatas[i], out n);

                    nResult += n;
                }
            }
            sRet = nResult.ToString();
            if (result == 0)
            {

                return sRet;
            }
            else
            {
                return "0";
            }
        }
        /**
         * \brief
         * \param
         * - Max : [Master Job/Program]/[LDD-Metric Code(QATDA)]/
         * - Idx : 0 / 1 / 4 / 2
         */
        public string GetKHD_HighSum()
        {
            // Same summation as GetKHD_LowSum, applied to KHD QATDA.
            List<string> strGetDatas;
            string sRet = "";
            int nResult = 0;
            //data collect
            int result = get_last_job_metric(OmniWELD.KHD, LDDMetricCode.QATDA, out strGetDatas);
            for (int i = 0; i < strGetDatas.Count; i++)
            {
                if (strGetDatas[i].CompareTo("X") == 0)
                {
                }
                else
                {
                    int n;
                    int.TryParse(strGetDatas[i], out n);

                    nResult += n;
                }
            }
            sRet = nResult.ToString();
            if (result == 0)
            {

                return sRet;
            }
            else
            {
                return "0";
            }
        }
        /// <summary>
        /// Flattens the combined five-metric reply into one list by splitting each piece on commas
        /// and keeping empty fields. The status returned by the query is not checked.
        /// </summary>
        public List<string> GetKHD_Total()
        {
            List<string> strGetDatas;
            List<string> strRetDatas = new List<string>();
            string[] resArr = null;

            int result = get_last_job_metric(out strGetDatas);
            for (int i = 0; i < strGetDatas.Count; i++)
            {
                resArr = strGetDatas.ElementAt(i).Split(new string[] { "," }, StringSplitOptions.None);
                for (int j = 0; j < resArr.Length; j++)
                {
                    strRetDatas.Add(resArr[j]);
                }
            }
            return strRetDatas;
        }
        #endregion 측정 결과 수신
    }

        #region "LDD Sensor CMD List"
        /* LDD700 Protocol
         */
        class LDDCommand
    {
        //Response Status
        public const string ACK = "ACK";//Operation was successful
        public const string INV = "INV";//The requested Command is invalid
        public const string NAV = "NAV";//Not a valid value (NaV) error is raised when passing an invalid arguments to the command
        public const string NMM = "NMM";//Not in Motion Mode(NMM) error is raised if only executable in Motion Mode
        public const string NRM = "Not in Remote Mode";//Not in Remote Mode(NRM) error is raised if only executable in Remote Mode
        /// <summary>
        /// "OK", "NOK" and "X" are the sequence result words matched in get_last_seqeunce_result,
        /// which matches NOQA by the literal "NOQA" instead of through this class.
        /// </summary>
        public const string OK = "OK";


        //Serial number command
        public const string ADD_SERIAL_NUMBER = "add_serial_number";
        public const string GET_SERIAL_NUMBER = "get_serial_number";
        public const string CLEAR_SERIAL_NUMBER = "clear_serial_number";

        //Ref plane position command
        public const string GET_LIVE_REF_PLANE_POS = "get_lv_ref_plane_pos";//returns the current reference plane position which is an integer ranging from 0 to 8,191
        public const string SET_LIVE_REF_PLANE_POS = "set_lv_ref_plane_pos";//set the current reference plane position which is an integer ranging from 0 to 8,191

        //Error command
        public const string GET_ERROR = "get_error";//This command will return the error code of the current error
        public const string CLEAR_ERROR = "clear_error";
        public const string NOK = "NOK";
        public const string NOQA = "NOK";
        public const string X = "X";

        //Commands to Control the Operator Point
        public const string START_SOFTWARE = "start_software";
        public const string EXIT_SOFTWARE = "exit_software";
        public const string RESTART_SOFTWARE = "Restart_software";
        public const string GET_SOFTWARE_RUNNING = "get_software_running";
        public const string SHUTDOWN_COMPUTER = "shutdown_computer";
        public const string RESTART_COMPUTER = "restart_computer";

        //Remote mode command 
        public const string SET_SEQUENCE_FILE = "set_sequence_file";
        public const string GET_REMOTE_MODE = "get_remote_mode";
        public const string SET_REMOTE_MODE = "set_remote_mode_type";
        public const string ENTER_REMOTE_MODE = "enter_remote_mode";
        public const string EXIT_REMOTE_MODE = "exit_remote_mode";
        /// <summary>
        /// Start and Stop are sent with a capital first letter, unlike the other command words
        /// here.
        /// </summary>
        public const string START = "Start";
        public const string STOP = "Stop";
        public const string GET_LAST_JOB_RESULT = "get_last_job_result";
        public const string GET_LAST_SEQ_RESULT = "get_last_sequence_result";
        public const string GET_LAST_JOB_FAIL_CODE = "get_last_job_fail_codes";
        public const string GET_LAST_JOB_METRIC = "get_last_job_metric";
        
        //current status command
        public const string GET_SYSTEM_STATE = "get_system_state";
        public const string GET_WAITING_FOR_TRIGGER = "get_waiting_for_trigger";
        public const string GET_READY_FOR_COMMAND = "get_ready_for_command";
        public const string GET_LOCATION_IN_SEQ = "get_location_in_sequence";
        public const string GET_CURRENT_REMOTE_ACQ = "get_current_remote_acquisition";
        public const string GET_CURRENT_NUMBER_OF_ELEMENTS = "get_current_number_of_elements";
        public const string GET_LAST_NUMBER_OF_ELEMENTS = "get_last_number_of_elements";

        //Parameter setting command
        public const string GET_JOB_PARAMETER = "get_job_parameter";
        public const string SET_JOB_PARAMETER = "set_job_parameter";

    }

    class OmniWELD
    {
        /// <summary>
        /// Codes that form the first half of a get_last_job_metric argument, joined to an
        /// LDDMetricCode by a hyphen as in "KHD-FTAVG"; this class only uses KHD.
        /// </summary>
        public const string KHD = "KHD";
        public const string FWS = "FWS";
        public const string XSP = "XSP";
        public const string SPO = "SPO";
        public const string SLE = "SLE";
        public const string SRE = "SRE";
        public const string SLH = "SLH";
        public const string SRH = "SRH";
        public const string SHH = "SHH";
        public const string SCP = "SCP";
        public const string SGP = "SGP";
        public const string SJP = "SJP";
        public const string SJH = "SJH";
        public const string WPH = "WPH";
        public const string TLE = "TLE";
        public const string TRE = "TRE";
        public const string TBC = "TBC";
        public const string TBW = "TBW";
        public const string RPC = "RPC";
        public const string NSC = "NSC";
        public const string MIN = "MIN";
        public const string MAX = "MAX";
    };

    class LDDMetricCode
    {
        /// <summary>
        /// Second half of the "&lt;OmniWELD&gt;-&lt;metric&gt;" pair; the GetKHD_ methods use
        /// FTAVG, FTMIN, FTMAX, QATDB and QATDA.
        /// </summary>
        public const string FTNTP = "FTNTP";
        public const string FTMIN = "FTMIN";
        public const string FTMAX = "FTMAX";
        public const string FTAVG = "FTAVG";
        public const string FTSTD = "FTSTD";
        public const string QATDB = "QATDB";
        public const string QATDI = "QATDI";
        public const string QATDA = "QATDA";
        public const string QATDO = "QATDO";
        public const string QATDN = "QATDN";
    };


    /// <summary>
    /// Parameter names passed to get_job_parameter and set_job_parameter; the integer overloads
    /// refuse FileName.
    /// </summary>
    class LDDGeneralPrameter
    {
        //Physical Weld Setting
        public const string FileName = "FileName";
        public const string WeldSpeed = "WeldSpeed";
        public const string RefPlanePos = "RefPlanePos";


        //OmniWELD Setting
        public const string KeyholeLagDist = "KeyholeLagDist";
        public const string KeyholeLagDir = "KeyholeLagDir";
        public const string OmniWELDOrient = "OmniWELDOrient";
        public const string WHLagDist = "WHLagDist";
        public const string WHLagDir = "WHLagDir";

        //Scan Head Setting
        public const string TiltAngle = "TiltAngle";
    }
    #endregion
}

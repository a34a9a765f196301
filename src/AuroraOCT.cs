/*
 * Declares the contract that an OCT sensor driver implements. It covers opening a connection from
 * an OCTConfig, reading status and results, program and workpiece commands, and statistics
 * returned as strings. It also has lower-level serial-number, sequence and job calls that pass
 * their data back through out parameters and return an int. An enum names the sensor kinds a
 * caller can choose between.
 */
using System.Collections.Generic;

namespace AuroraOCT
{
    public interface IOCT
    {
        int Open(OCTConfig Config);
        void DisConnect();
        bool GetConnected();

        string GetResult();
        int GetAlarm();
        int GetEnable();
        int GetRemoteControl();
        int GetJobComplete();

        int SetProgram(int nProgram);
        int AddWorkPieceID(string strID);
        int SetRemoteControl(int RemoteMode);
        int EnterRemoteMode(int Timeout);

        int GetStatus();
        int CheckWorkPieceID(string strID);

        string GetKHD_AVG();
        string GetKHD_MIN();
        string GetKHD_MAX();
        string GetKHD_LowSum();
        string GetKHD_HighSum();
        List<string> GetKHD_Total();

        /// <summary>
        /// One of two overloads. This one also takes an input string, passed by read-only
        /// reference, besides returning a serial number through the out parameter.
        /// </summary>
        int get_serial_number(in string strCheckSerialNumber, out string strSerialNumber);
        int get_serial_number(out string strSerialNumber);
        int clear_serial_number();
        int clear_serial_number(int nSerialNumber);
        int start_software();
        int set_sequence_file(string SeqFileName);
        int start(string strFileName);
        int stop();
        int get_last_seqeunce_result(out string strResult);
        int get_last_job_result(out List<string> lsResult);
        int get_last_job_fail_codes(out List<string> lsResult);
        int get_system_state(out string strResult);
    }

    /// <summary>
    /// ETC is the fallback for any sensor other than EVRARIA_LDD700.
    /// </summary>
    public enum eOCTType
    {
        EVRARIA_LDD700,
        ETC
    }
}

/*
 * Gathers the LDD signal names as string constants, grouped by comments into status, remote
 * control, job, sequence, program, serial number, analog, command and response signals. Every
 * value starts with LDD_ followed by a lower-case name. Because the members are const, the strings
 * are fixed at compile time and can serve as switch labels.
 */
namespace AuroraOCT.EVRARIA
{
    /// <summary>
    /// Internal, so only code in this assembly can use these names.
    /// </summary>
    internal class LDDTag
    {
        // Signals received from the LDD.
        public const string ACQ_N = "LDD_acq_n";
        /// <summary>
        /// The value drops the _n that the constant name carries, so text compared against it must
        /// be LDD_acq_latch.
        /// </summary>
        public const string ACQ_N_LATCH = "LDD_acq_latch";
        public const string READY_CMD = "LDD_ready_cmd";
        public const string WAIT_TRIG = "LDD_wait_trig";
        public const string SYS_OK = "LDD_sys_ok";
        public const string ACQ = "LDD_acq";

        // Signals for Job Management Remote Control.
        public const string REMOTE_CONTROL = "LDD_remote_control";

        // Signals for Job Control.
        public const string JOB_OK = "LDD_job_ok";
        public const string JOB_NOK = "LDD_job_nok";
        public const string JOB_NO_WARN = "LDD_job_no_warn";
        public const string JOB_WARN = "LDD_job_warn";

        /// <summary>
        /// Unlike the job constants around it, the value has no job_ segment: it is
        /// LDD_fail_enabled.
        /// </summary>
        public const string JOB_FAIL_ENABLED = "LDD_fail_enabled";
        public const string JOB_WARN_ENABLED = "LDD_job_warn_enabled";
        public const string JOB_COMPLETE = "LDD_job_complete";
        public const string JOB_PROC = "LDD_job_proc";
        // Signals for Sequence Control.
        public const string SEQ_PROC = "LDD_seq_proc";
        public const string SEQ_COMPLETE = "LDD_seq_complete";
        public const string SEQ_FAIL = "LDD_seq_fail";
        public const string SEQ_PASS = "LDD_seq_pass";

        // Signals for Program Management
        public const string CURRENT_JOB = "LDD_current_job";
        public const string CURRENT_SEQ = "LDD_current_seq";
        public const string CURRENT_WORKPIECE = "LDD_current_workpiece";
        public const string CURRENT_FEATURE = "LDD_current_feature";
        public const string WORKPIECE_PROC = "LDD_workpiece_proc";
        public const string FEATURE_PROC = "LDD_feature_proc";

        // Signals for Serial Number Management
        public const string SERIAL_COUNTER = "LDD_serial_counter";

        // Signals for Analog Control
        public const string ANALOG_C_ENABLED = "LDD_analog_c_enabled";
        public const string ANALOG_D_ENABLED = "LDD_analog_d_enabled";

        // Signals for LDD Control.
        public const string COMMAND = "LDD_command";

        // Signals for LDD Responses.
        public const string PRIMARY_RESP = "LDD_primary_resp";
        public const string SECONDARY_RESP = "LDD_secondary_resp";
    }
}

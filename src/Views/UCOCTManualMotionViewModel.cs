/*
 * Backs a WPF panel for driving an OCT device by hand. It exposes serial-number lists, sequence
 * and job result text, one flag per device state for radio buttons, and a set of commands. The
 * constructor resolves the device by id through the device manager, binds each command to a
 * private handler, creates the collections and prepares a 200 ms DispatcherTimer, which
 * VisibleChanged starts and stops. Each tick polls the device's state text and turns it into the
 * flags. Most handlers return at once while the device is in simulation; otherwise they make one
 * device call and show a dialog on failure, and some also on success.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Aurora.Api.Manager;
using Aurora.View;
using AuroraOCT.Valdano;
using Aurora;
using AuroraOCT;
using System;
using Aurora.Api;
namespace AuroraOCT.Views
{
   

    /// <summary>
    /// Every public property writes through SetProperty inherited from NotifyPropertyChangedBase.
    /// </summary>
    class UCOCTManualMotionViewModel : NotifyPropertyChangedBase
    {
        private Logger Log = new Logger("OCT");
        /// <summary>
        /// Filled by ReloadSerialNumber; the Name of each entry is the key that
        /// GetSerialNumberFromFile looks up.
        /// </summary>
        private ObservableCollection<ListItem> _ListItemSerialNumbers;
        public ObservableCollection<ListItem> ListItemSerialNumbers
        {
            set => SetProperty(ref _ListItemSerialNumbers, value);
            get => _ListItemSerialNumbers;
        }
        /// <summary>
        /// Holds the device's answers for the entries of ListItemSerialNumbers, as built by
        /// GetSerialNumberFromFile.
        /// </summary>
        private ObservableCollection<ListItem> _ListItemLDDSerialNumbers;
        public ObservableCollection<ListItem> ListItemLDDSerialNumbers
        {
            set => SetProperty(ref _ListItemLDDSerialNumbers, value);
            get => _ListItemLDDSerialNumbers;
        }
        /// <summary>
        /// Input text for AddSerialNumber, CheckSerialNumber and RemoveSerialNumber; each of them
        /// refuses null or empty text with a dialog before calling the device.
        /// </summary>
        private string _strCellSerialNumber;
        public string strCellSerialNumber
        {
            set => SetProperty(ref _strCellSerialNumber, value);
            get => _strCellSerialNumber;
        }
        private string _strSequenceFileName;
        public string strSequenceFileName
        {
            set => SetProperty(ref _strSequenceFileName, value);
            get => _strSequenceFileName;
        }
        /// <summary>
        /// Shared output line: GetLastSequenceResult, GetRemoteMode, KHDTEST and QATEST all write
        /// it, so it shows whichever ran last.
        /// </summary>
        private string _strSequenceResult;
        public string strSequenceResult
        {
            set => SetProperty(ref _strSequenceResult, value);
            get => _strSequenceResult;
        }
        private string _strJobResult;
        public string strJobResult
        {
            set => SetProperty(ref _strJobResult, value);
            get => _strJobResult;
        }
        private string _strJobLastError;
        public string strJobLastError
        {
            set => SetProperty(ref _strJobLastError, value);
            get => _strJobLastError;
        }
        //CurrentStatus

        private bool _bRadioInitializing;
        /// <summary>
        /// Set only by OCTStateChange, which compares OCTState with a different literal for each
        /// flag, so at most one flag is true at a time.
        /// </summary>
        public bool bRadioInitializing
        {
            set => SetProperty(ref _bRadioInitializing, value);
            get => _bRadioInitializing;
        }
        private bool _bRadioReady;
        public bool bRadioReady
        {
            set => SetProperty(ref _bRadioReady, value);
            get => _bRadioReady;
        }
        private bool _bRadioBusy;
        public bool bRadioBusy
        {
            set => SetProperty(ref _bRadioBusy, value);
            get => _bRadioBusy;
        }
        private bool _bRadioNoRespone;
        public bool bRadioNoRespone
        {
            set => SetProperty(ref _bRadioNoRespone, value);
            get => _bRadioNoRespone;
        }
        private bool _bRadioAcquiring;
        public bool bRadioAcquiring
        {
            set => SetProperty(ref _bRadioAcquiring, value);
            get => _bRadioAcquiring;
        }
        private bool _bRadioProcessing;
        public bool bRadioProcessing
        {
            set => SetProperty(ref _bRadioProcessing, value);
            get => _bRadioProcessing;
        }
        private bool _bRadioWaitingTrigger;
        public bool bRadioWaitingTrigger
        {
            set => SetProperty(ref _bRadioWaitingTrigger, value);
            get => _bRadioWaitingTrigger;
        }
        private bool _bRadioNotRemoteMode;
        public bool bRadioNotRemoteMode
        {
            set => SetProperty(ref _bRadioNotRemoteMode, value);
            get => _bRadioNotRemoteMode;
        }

        //Command
        public ICommand CMD_VisibleChanged { get; }
        public ICommand CMD_ReloadSerialNumber { get; }
        public ICommand CMD_ClearSerialNumber { get; }
        public ICommand CMD_GetSerialNumberFromFile { get; }
        public ICommand CMD_AddSerialNumber { get; }
        public ICommand CMD_CheckSerialNumber { get; }
        public ICommand CMD_RemoveSerialNumber { get; }
        public ICommand CMD_Connent { get; }

        public ICommand CMD_DisConnect { get; }
        public ICommand CMD_StartSW { get; }        
        public ICommand CMD_SetSequenceFile { get; }
        public ICommand CMD_RunSequence { get; }
        public ICommand CMD_StopSequence { get; }
        public ICommand CMD_GetLastSequenceResult { get; }
        public ICommand CMD_GetLastJobResult { get; }

        public ICommand CMD_OCTStateChanged { get; }
        public ICommand CMD_ENTER_REMOTE { get; }
        public ICommand CMD_SET_REMOTE_SEQ { get; }
        public ICommand CMD_START_SEQ { get; }
        public ICommand CMD_GET_REMOTE_MODE { get; }
        /// <summary>
        /// Runs KHDTEST, while CMD_GETKHD2 below runs QATEST.
        /// </summary>
        public ICommand CMD_GETKHD { get; }
        public ICommand CMD_GETKHD2 { get; }
        /// <summary>
        /// Bound to the same StopSequence handler as CMD_StopSequence.
        /// </summary>
        public ICommand CMD_STOP_SEQ { get; }

        /// <summary>
        /// Created in the constructor but not started there; it runs only after VisibleChanged
        /// receives true.
        /// </summary>
        private readonly DispatcherTimer _CurrentStatusUpdateTimer;
        /// <summary>
        /// Written by GetOCTState on every tick and by the OCTStateChanged command, and read by
        /// OCTStateChange.
        /// </summary>
        private string OCTState = "Initializing";

        private readonly IDeviceManager _deviceManger;
        /// <summary>
        /// Result of an as-cast, so it is null when the id is unknown to the device manager or
        /// names a device of another type.
        /// </summary>
        private readonly OCT _OCT;

        /// <summary>
        /// ToString returns Name so that list controls show the serial number text.
        /// </summary>
        public class ListItem
        {
            public string Name { set; get; }

            public override string ToString()
            {
                return this.Name;
            }
        }

        public UCOCTManualMotionViewModel(IAuroraEnvironment aurora, string deviceId)
        {
            _deviceManger = aurora.DeviceManager;      
             _OCT = _deviceManger[deviceId] as OCT;
            CMD_VisibleChanged = new DelegateCommand(VisibleChanged);
            CMD_ReloadSerialNumber = new DelegateCommand(ReloadSerialNumber);
            CMD_ClearSerialNumber = new DelegateCommand(ClearSerialNumber);
            CMD_GetSerialNumberFromFile = new DelegateCommand(GetSerialNumberFromFile);
            CMD_AddSerialNumber = new DelegateCommand(AddSerialNumber);
            CMD_CheckSerialNumber = new DelegateCommand(CheckSerialNumber);
            CMD_RemoveSerialNumber = new DelegateCommand(RemoveSerialNumber);
            CMD_Connent = new DelegateCommand(Connect);
            CMD_DisConnect = new DelegateCommand(DisConnect);
            CMD_StartSW = new DelegateCommand(StartSW);            
            CMD_SetSequenceFile = new DelegateCommand(SetSequenceFile);
            CMD_RunSequence = new DelegateCommand(RunSequence);
            CMD_StopSequence = new DelegateCommand(StopSequence);
            CMD_GetLastSequenceResult = new DelegateCommand(GetLastSequenceResult);
            CMD_GetLastJobResult = new DelegateCommand(GetLastJobResult);
            CMD_OCTStateChanged = new DelegateCommand(OCTStateChanged);
            CMD_GETKHD = new DelegateCommand(KHDTEST);
            CMD_GETKHD2 = new DelegateCommand(QATEST);
            CMD_STOP_SEQ = new DelegateCommand(StopSequence);
            CMD_ENTER_REMOTE = new DelegateCommand(EnterRemote);
            CMD_SET_REMOTE_SEQ = new DelegateCommand(SetRemoteSeq);
            CMD_START_SEQ = new DelegateCommand(StartSeq);
            CMD_GET_REMOTE_MODE = new DelegateCommand(GetRemoteMode);
            

            // The collections are created here, so the handlers that add to them can run as soon
            // as the view model exists.
            InitializeUIProperties();

            // DispatcherTimer raises Tick on the dispatcher thread, so OnMonitoring can set bound
            // properties directly.
            _CurrentStatusUpdateTimer = new DispatcherTimer();
            _CurrentStatusUpdateTimer.Tick += OnMonitoring;
            _CurrentStatusUpdateTimer.Interval = TimeSpan.FromMilliseconds(200);
        }
        private void InitializeUIProperties()
        {
            ListItemSerialNumbers = new ObservableCollection<ListItem>();
            ListItemLDDSerialNumbers = new ObservableCollection<ListItem>();
            strSequenceResult = "";
            strSequenceFileName = "";
        }

        /// <summary>
        /// The state is fetched before the flags are derived, so the flags describe the state read
        /// on this tick.
        /// </summary>
        private void OnMonitoring(object sender, System.EventArgs e)
        {
            GetOCTState();
            OCTStateChange();
        }
        /// <summary>
        /// The command parameter must be a boxed bool; null or any other type makes the unboxing
        /// cast throw.
        /// </summary>
        private void VisibleChanged(object obj)
        {
            var To = (bool)obj;

            if (To)
            {
                _CurrentStatusUpdateTimer?.Start();
            }
            else            
            {
                _CurrentStatusUpdateTimer?.Stop();
            }
        }
        /// <summary>
        /// Acts only when the configured OCT type equals the value compared below and does nothing
        /// for other types. Each success appends, so repeated reloads add the same number again.
        /// </summary>
        private void ReloadSerialNumber(object obj)
        {
            if (_OCT.IsSimul == true) { return; }

            if (_OCT != null)
            {
                if(_OCT.Config.Type == eOCTType.EVRARIA_LDD700)
                {
                    string RTStr;
                    if (_OCT.get_serial_number(out RTStr) == (int)ErrCode.OK)
                    {
                        ListItemSerialNumbers.Add(new ListItem { Name = RTStr });
                    }
                    else
                    {
                        MessageUtil.CreateAndShowMessageDialog("Fail", $"SerialNumber Reload is Failed.");
                    }
                }
               
            }

        }
        /// <summary>
        /// Both lists are emptied only when the device reports OK; on failure they keep their
        /// entries.
        /// </summary>
        private void ClearSerialNumber(object obj)
        {
            if (_OCT.IsSimul == true) { return; }

            if (_OCT != null)
            {
                if (_OCT.clear_serial_number() == (int)ErrCode.OK)
                {
                    ListItemSerialNumbers.Clear();
                    ListItemLDDSerialNumbers.Clear();
                }
                else
                {
                    MessageUtil.CreateAndShowMessageDialog("Fail", $"SerialNumber Clear is Failed.");
                }
            }
        }
        /// <summary>
        /// Results are appended in the order of ListItemSerialNumbers, and a name whose lookup
        /// fails is skipped without a dialog.
        /// </summary>
        private void GetSerialNumberFromFile(object obj)
        {
            if (_OCT.IsSimul == true) { return; }

            if (_OCT != null)
            {
                // Clears the backing field without raising a change.
                _ListItemLDDSerialNumbers.Clear();
                foreach(ListItem i in ListItemSerialNumbers)
                {
                    string RTStr;
                    if(_OCT.get_serial_number(i.Name, out RTStr) == (int)ErrCode.OK)
                    {
                        ListItem item = new ListItem
                        {
                            Name = RTStr
                        };
                        _ListItemLDDSerialNumbers.Add(item);
                    }              
                }
                
            }
        }
        /// <summary>
        /// The number is only sent to the device; neither local list is changed here.
        /// </summary>
        public void AddSerialNumber(object obj)
        {
            if (_OCT.IsSimul == true) { return; }

            if (string.IsNullOrEmpty(strCellSerialNumber))
            {
                MessageUtil.CreateAndShowMessageDialog("Fail", $"SerialNumber is empty");
                return;
            }
            if (_OCT != null)
            {
                // Only a failed registration opens a dialog.
                if (_OCT.AddWorkPieceID(strCellSerialNumber) != (int)ErrCode.OK)
                {
                    MessageUtil.CreateAndShowMessageDialog("Fail", $"{strCellSerialNumber} SerialNumber Add is Failed.");
                }
            }

        }
        /// <summary>
        /// Shows a dialog in both outcomes: registered on OK, and not registered for any other
        /// code.
        /// </summary>
        public void CheckSerialNumber(object obj)
        {
            if (_OCT.IsSimul == true) { return; }

            if (string.IsNullOrEmpty(strCellSerialNumber))
            {
                MessageUtil.CreateAndShowMessageDialog("Fail", $"SerialNumber is empty");
                return;
            }
            if (_OCT != null)
            {
                if (_OCT.CheckWorkPieceID(strCellSerialNumber) == (int)ErrCode.OK)
                {
                    MessageUtil.CreateAndShowMessageDialog("Success", $"{strCellSerialNumber} SerialNumber is registered");
                }
                else
                {
                    MessageUtil.CreateAndShowMessageDialog("Fail", $"{strCellSerialNumber} SerialNumber is not registered");
                }
            }

        }
        /// <summary>
        /// The text must parse as an int. Otherwise the &amp;&amp; stops before the device is
        /// called, and the same failure dialog appears as for a device error.
        /// </summary>
        private void RemoveSerialNumber(object obj)
        {
            if (_OCT.IsSimul == true) { return; }

            if (string.IsNullOrEmpty(strCellSerialNumber))
            {
                MessageUtil.CreateAndShowMessageDialog("Fail", $"SerialNumber is empty");
                return;
            }
            if (_OCT != null)
            {
                int nSerialNumber;
                if (int.TryParse(strCellSerialNumber, out nSerialNumber) && _OCT.clear_serial_number(nSerialNumber) == (int)ErrCode.OK)
                {
                    foreach (var list in new[] { ListItemSerialNumbers, ListItemLDDSerialNumbers })
                    {
                        // ToList takes a snapshot of the matches, because removing from an
                        // ObservableCollection while enumerating it throws. Every entry whose Name
                        // equals the text is removed, duplicates included.
                        foreach (ListItem item in list.Where(i => i.Name == strCellSerialNumber).ToList())
                            list.Remove(item);
                    }
                }
                else
                {
                    MessageUtil.CreateAndShowMessageDialog("Fail", $"{strCellSerialNumber} SerialNumber Remove is Failed.");
                }
            }
        }
        /// <summary>
        /// Opens with the device's own Config and judges success by GetConnected afterwards, not by
        /// the Open call.
        /// </summary>
        private void Connect(object obj)
        {
            if (_OCT.IsSimul == true) { return; }

            if (_OCT != null)
            {
                _OCT.Open(_OCT.Config);
                if (_OCT.GetConnected() == true)
                {
                    MessageUtil.CreateAndShowMessageDialog("Success", $"OCT is Connected.");
                }
                else
                {
                    MessageUtil.CreateAndShowMessageDialog("Fail", $"OCT is not Connected.");
                }
            }
        }
        /// <summary>
        /// The result of DisConnect is not checked, and no dialog is shown.
        /// </summary>
        private void DisConnect(object obj)
        {
            if (_OCT.IsSimul == true) { return; }

            if (_OCT != null)
            {
                _OCT.DisConnect();
            }
        }
        private void StartSW(object obj)
        {
            if (_OCT.IsSimul == true) { return; }

            if (_OCT != null)
            {
                if (_OCT.start_software() == (int)ErrCode.OK)
                {
                    MessageUtil.CreateAndShowMessageDialog("Success", $"Software Starting is Completed.");
                }
                else
                {
                    MessageUtil.CreateAndShowMessageDialog("Fail", $"Software Starting is Failed.");
                }
            }
        }
                
        /// <summary>
        /// Passes strSequenceFileName exactly as typed, including an empty string.
        /// </summary>
        private void SetSequenceFile(object obj)
        {
            if (_OCT.IsSimul == true) { return; }

            if (_OCT != null)
            {
                if (_OCT.set_sequence_file(strSequenceFileName) == (int)ErrCode.OK)
                {
                    MessageUtil.CreateAndShowMessageDialog("Success", $"Sequence File Setting is Completed.");
                }
                else
                {
                    MessageUtil.CreateAndShowMessageDialog("Fail", $"Sequence File Setting is Failed.");
                }
            }
        }
        /// <summary>
        /// Starts the sequence named in strSequenceFileName; only a failure raises a dialog.
        /// </summary>
        private void RunSequence(object obj)
        {
            if (_OCT.IsSimul == true) { return; }

            if (_OCT != null)
            {
                if (_OCT.start(strSequenceFileName) != (int)ErrCode.OK)
                {
                    MessageUtil.CreateAndShowMessageDialog("Fail", $"Sequence Starting is Failed.");
                }
            }
        }
        /// <summary>
        /// Also reached through CMD_STOP_SEQ; a dialog appears on both success and failure.
        /// </summary>
        private void StopSequence(object obj)
        {
            if (_OCT.IsSimul == true) { return; }

            if (_OCT != null)
            {
                if (_OCT.stop() == (int)ErrCode.OK)
                {
                    MessageUtil.CreateAndShowMessageDialog("Success", $"Sequence Stopped.");
                }
                else
                {
                    MessageUtil.CreateAndShowMessageDialog("Fail", $"Sequence Stop is Failed.");
                }
            }
        }
        /// <summary>
        /// On failure, strSequenceResult keeps its previous text.
        /// </summary>
        private void GetLastSequenceResult(object obj)
        {
            if (_OCT.IsSimul == true) { return; }
                       

            if (_OCT != null)
            {
                string RTResult;
                if (_OCT.get_last_seqeunce_result(out RTResult) == (int)ErrCode.OK)
                {
                    strSequenceResult = RTResult;
                }
                else
                {
                    MessageUtil.CreateAndShowMessageDialog("Fail", $"Sequence Running Failed.");
                }
            }
        }
        private void GetLastJobResult(object obj)
        {
            if (_OCT.IsSimul == true) { return; }

            if (_OCT != null)
            {
                List<String> RTResult;
                // Both results are shown, items joined with ", "; a failure raises a dialog, and
                // the second query runs even when the first one fails.
                if (_OCT.get_last_job_result(out RTResult) != (int)ErrCode.OK)
                {
                    MessageUtil.CreateAndShowMessageDialog("Fail", $"Job Running Failed.");
                }
                else
                {
                    strJobResult = string.Join(", ", RTResult);
                }
                List<string> RTFailCodes;
                if (_OCT.get_last_job_fail_codes(out RTFailCodes) != (int)ErrCode.OK)
                {
                    MessageUtil.CreateAndShowMessageDialog("Fail", $"Job Error Code Response Failed.");
                }
                else
                {
                    strJobLastError = string.Join(", ", RTFailCodes);
                }
            }
        }

        /// <summary>
        /// The parameter must be a string or null. While the timer runs, the next tick's
        /// GetOCTState replaces this value.
        /// </summary>
        private void OCTStateChanged(object obj)
        {
            OCTState = (string)obj;
        }

        /// <summary>
        /// The call's return value is not checked, and no dialog is shown.
        /// </summary>
        private void EnterRemote(object obj)
        {
            if (_OCT.IsSimul == true) { return; }

            if (_OCT != null)
            {
                _OCT.EnterRemoteMode(30000);
            }
        }
        /// <summary>
        /// 2 is the code that GetRemoteMode displays as "Remote Sequence Mode"; the call's result
        /// is not checked.
        /// </summary>
        private void SetRemoteSeq(object obj)
        {
            if (_OCT.IsSimul == true) { return; }

            if (_OCT != null)
            {
                _OCT.SetRemoteControl(2);
            }
        }
        /// <summary>
        /// Sends program number 1; the result is not checked.
        /// </summary>
        private void StartSeq(object obj)
        {
            if (_OCT.IsSimul == true) { return; }

            if (_OCT != null)
            {
                _OCT.SetProgram(1);
            }
        }
        /// <summary>
        /// Maps the device's codes 0, 1 and 2 to display text in strSequenceResult; any other code
        /// clears it.
        /// </summary>
        private void GetRemoteMode(object obj)
        {
            int RTModeCode;
            if (_OCT.IsSimul == true) { return; }
            RTModeCode = 0;
            if (_OCT != null)
            {
                RTModeCode = _OCT.GetRemoteControl();
            }

            if (RTModeCode == 0)
            {
                strSequenceResult = "OFF";
            }
            else if (RTModeCode == 1)
            {
                strSequenceResult = "Remote Job Mode";
            }
            else if (RTModeCode == 2)
            {
                strSequenceResult = "Remote Sequence Mode";
            }
            else
            {
                strSequenceResult = "";
            }
        }

        /// <summary>
        /// Has no simulation check. The five readings are joined with ", " in the fixed order
        /// average, minimum, maximum, low sum, high sum.
        /// </summary>
        private void KHDTEST(object obj)
        {
            strSequenceResult = "";

            string RTAVG = _OCT.GetKHD_AVG();
            string RTMIN = _OCT.GetKHD_MIN();
            string RTMAX = _OCT.GetKHD_MAX();
            string RTWEIGHTED_SUM_LOW = _OCT.GetKHD_LowSum();
            string RTWEIGHTED_SUM_HIGH = _OCT.GetKHD_HighSum();
            strSequenceResult = RTAVG + ", " + RTMIN + ", " + RTMAX + ", " + RTWEIGHTED_SUM_LOW + ", " + RTWEIGHTED_SUM_HIGH;
        }
        
        private void QATEST(object obj)
        {
            strSequenceResult = "";

            // Each entry from GetKHD_Total is followed by ", ", so the text always ends with a
            // trailing separator.
            List<string> RTResult = _OCT.GetKHD_Total();
            // An empty list leaves the text empty.
            for (int i=0; i<RTResult.Count; i++)
            {
                strSequenceResult += RTResult[i];
                strSequenceResult += ", ";
            }                
        }

        /// <summary>
        /// Comparisons are exact and case-sensitive, so a state text not listed here, such as one
        /// with extra spaces, leaves every flag false.
        /// </summary>
        private void OCTStateChange()
        {
            bRadioInitializing = OCTState == "Initializing";
            bRadioReady = OCTState == "Ready for Command";            
            bRadioBusy = OCTState == "Busy";
            bRadioNoRespone = OCTState == "No Response";
            bRadioAcquiring = OCTState == "Acquiring";
            bRadioProcessing = OCTState == "Processing";
            bRadioWaitingTrigger = OCTState == "Waiting for Trigger";
            bRadioNotRemoteMode = OCTState == "Not in Remote Mode";
        }

        /// <summary>
        /// In simulation the state is forced to "No Response". Only a return of -1 counts as
        /// failure; any other code, OK or not, takes the returned text as the state.
        /// </summary>
        private void GetOCTState()
        {
            if (_OCT.IsSimul == true) {
                OCTState= "No Response";
                return; 
            }

            if (_OCT != null)
            {
                string RTState;
                if(_OCT.get_system_state(out RTState) != -1)
                {
            
                   OCTState = RTState;
                }
                else
                {
                    OCTState = "No Response";
                }                       
            }
        }
    }




}

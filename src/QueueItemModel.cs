/*
 * Holds one print queue's settings as a bindable model item. The constructor walks a property
 * dictionary from the print service and copies each recognised key into a property, and most
 * setters store the value and then raise a change notification through the inherited
 * OnPropertyChanged. Several read-only properties (TypeLabel, NameTypeLabel, TemplateType and the
 * two check-mark texts) are computed from the stored values on every read rather than cached.
 * Setting VpName also overwrites VpId, so the two stay equal unless VpId is assigned afterwards.
 * Nested enums give names to item identifiers and numeric mode codes.
 */
using CALTAVIA.PPSP.Framework.Models;
using CALTAVIA.PPSP.Framework.Printer;
using CALTAVIA.PPSP.Foundation.Resources.Messages;
using CALTAVIA.PPSP.PrintService;
using System.Collections;
using System.Collections.Generic;

namespace CALTAVIA.PPSP.Framework.Queue.Models
{
    /// <summary>
    /// Instances are built one per dictionary by QueueListModel.LoadAsync, which can drop an item
    /// before adding it to the list.
    /// </summary>
    public class QueueItemModel : ItemModel
    {

        #region Constructor

        #region QueueItemModel

        /// <summary>
        /// Keys are matched by exact, case-sensitive text. Unknown keys are skipped, and missing
        /// keys leave the property at its field default (null, false, 0 or one of the initialisers
        /// below). Values are unboxed by cast, so the boxed type must match exactly: a boxed long
        /// under "JobType" throws InvalidCastException. Because every assignment goes through a
        /// setter, change notifications already fire during construction.
        /// </summary>
        public QueueItemModel(PropDict props)
        {
            // props and props.item must be non-null; unlike the template model, there is no early
            // return for a missing item list.
            foreach (PropKeyValue item in props.item)
            {
                switch (item.key)
                {
                    case "VpId":
                        // Key order decides the final VpId. A "VpName" entry that comes after
                        // "VpId" replaces the id with the name, while a "VpId" entry that comes
                        // after "VpName" keeps its own value.
                        this.VpId = (string)item.val;
                        break;
                    case "VpName":
                        this.VpName = (string)item.val;
                        break;
                    case "VpType":
                        this.VpType = (string)item.val;
                        break;
                    case "JobAccept":
                        this.JobAccept = (bool)item.val;
                        break;
                    case "JobProcess":
                        this.JobProcess = (bool)item.val;
                        break;
                    case "Template":
                        this.Template = (string)item.val;
                        break;
                    case "VpComment":
                        this.VpComment = (string)item.val;
                        break;
                    case "RemovedType":
                        this.RemovedType = (int)item.val;
                        break;
                    case "LprControlFile":
                        this.LprControlFile = (bool)item.val;
                        break;
                    case "LpdFtpNormalJob":
                        this.LpdFtpNormalJob = (bool)item.val;
                        break;
                    case "LpdFtpLcdsJob":
                        this.LpdFtpLcdsJob = (bool)item.val;
                        break;
                    case "AfpdsJob":
                        this.AfpdsJob = (bool)item.val;
                        break;
                    case "PclJob":
                        this.PclJob = (bool)item.val;
                        break;
                    case "PclPortNumber":
                        // Must arrive boxed as uint; a boxed int holding the same number still
                        // fails this cast.
                        this.PclPortNumber = (uint)item.val;
                        break;
                    case "LocalRemoteMode":
                        this.LocalRemoteMode = (int)item.val;
                        break;
                    case "LocalSharedFolder":
                        this.LocalSharedFolder = (bool)item.val;
                        break;
                    case "RemoteHostName":
                        this.RemoteHostName = (string)item.val;
                        break;
                    case "RemoteDomainName":
                        this.RemoteDomainName = (string)item.val;
                        break;
                    case "RemoteFolderName":
                        this.RemoteFolderName = (string)item.val;
                        break;
                    case "RemoteUserName":
                        this.RemoteUserName = (string)item.val;
                        break;
                    case "JobType":
                        this.JobType = (int)item.val;
                        break;
                    case "JmfHotfolderMode":
                        this.JmfHotfolderMode = (int)item.val;
                        break;
                    case "IppImageCheck":
                        this.IppImageCheck = (bool)item.val;
                        break;
                    case "IppImageFolder":
                        this.IppImageFolder = (string)item.val;
                        break;
                    case "LprImageCheck":
                        this.LprImageCheck = (bool)item.val;
                        break;
                    case "LprImageFolder":
                        this.LprImageFolder = (string)item.val;
                        break;
                    case "OneBitTiff":
                        this.OneBitTiff = (bool)item.val;
                        break;
                    case "FIMPJob":
                        this.FIMPJob = (bool)item.val;
                        break;
                    case "CombinedJob":
                        this.CombinedJob = (bool)item.val;
                        break;
                }
            }
        }

        #endregion

        #endregion

        #region [VP Item ID]

        /// <summary>
        /// Members take default ordinals, from GATEWAY = 0 up to TEMPLATE_NAME = 28, so inserting
        /// or reordering a member shifts every later value.
        /// </summary>
        public enum VP_ITEM_ID
        {
            GATEWAY,
            ACCEPT_JOB,
            PROCESS_JOB,
            TCP_CHECK,
            LPD_JOBTYPE,
            LPD_IMAGE_CHECK,
            LPD_IMAGE_FOLDER,
            HOTFOLDER_USEDISK,
            HOTFOLDER_LOCAL_SHARE,
            HOTFOLDER_REMOTE_HOST,
            HOTFOLDER_REMOTE_FOLDER,
            HOTFOLDER_REMOTE_DOMAIN,
            HOTFOLDER_REMOTE_USER,
            HOTFOLDER_JOBTYPE,
            HOTFOLDER_RECIEVE_ORDER,
            HOTFOLDER_FIMPJOB,
            JDF_USEDISK,
            JDF_HOTFOLDER_USEDISK,
            JDF_HOTFOLDER_LOCAL_SHARE,
            JDF_HOTFOLDER_REMOTE_HOST,
            JDF_HOTFOLDER_REMOTE_FOLDER,
            JDF_HOTFOLDER_REMOTE_DOMAIN,
            JDF_HOTFOLDER_REMOTE_USER,
            FTP_JOBTYPE,
            IPP_IMAGE_CHECK,
            IPP_IMAGE_FOLDER,
            PCL_PORT_NUM,
            PCL_JOBTYPE,
            TEMPLATE_NAME
        }
        /// <summary>
        /// Starts at 1, so JMF = 1 and HOTFOLDER = 2; a zero value has no named member.
        /// </summary>
        public enum JDF_USE_MODE
        {
            JMF = 1,
            HOTFOLDER
        }

        /// <summary>
        /// Same pattern: LOCAL = 1, REMOTE = 2, and 0 is unnamed.
        /// </summary>
        public enum HOTFOLDER_USEDISK_MODE
        {
            LOCAL = 1,
            REMOTE
        }

        public enum LPRFTP_JOBTYPE
        {
            NORMAL,
            LCDS
        }

        /// <summary>
        /// Values are NORMAL 0 and PPML 1, then a jump to AFPDS 4, OneBitTiff 5 and FIMP 6. The
        /// values 2 and 3 have no name, and casting them gives an unnamed enum value rather than an
        /// error.
        /// </summary>
        public enum HOTFOLDER_JOBTYPE
        {
            NORMAL,
            PPML,
            AFPDS=4,
            OneBitTiff,
            FIMP
        }
        #endregion

        /// <summary>
        /// Plain auto-property with no change notification; the VpName setter also writes it.
        /// </summary>
        public string VpId { get; set; }

        #region VpName

        private string _vpName;
        public string VpName
        {
            get { return _vpName; }
            set
            {
                _vpName = value;
                VpId = _vpName;  // 名称と一緒
                // VpId is updated before this notification, so handlers reacting to "VpName"
                // already see the matching id; no separate "VpId" notification is raised.
                OnPropertyChanged("VpName");
            }
        }

        #endregion

        #region VpTypeLabel

        /// <summary>
        /// Looked up on each read from the "QueuePropType" combo list, using the raw _vpType
        /// string. It has no setter, so the VpType setter announces its changes.
        /// </summary>
        public string TypeLabel
        {
            get
            {
                return Controls.ComboBox.GetStringFromValue("QueuePropType", _vpType);
            }
        }

        private string _vpType;
        public string VpType
        {
            get { return _vpType; }
            set
            {
                _vpType = value;
                // Only "TypeLabel" is announced; a binding on VpType itself gets no change notice
                // from this setter.
                OnPropertyChanged("TypeLabel");
            }
        }

        #region TemplateType

        /// <summary>
        /// 【説明】
        /// 入力キューのタイプに合わせてテンプレートのタイプを返す
        /// 【戻り値】
        /// 入力キューのタイプに合わせてテンプレートのタイプ
        /// </summary>
        public JobTemplateType TemplateType
        {
            // Branches are tried in order and the first match wins. An LGC3 or LGC4 queue with
            // both LpdFtpLcdsJob and AfpdsJob set yields IJP_PRINT, and an LGC7 queue with
            // AfpdsJob, OneBitTiff and FIMPJob all set yields AFP. VpType must be set before this
            // is read, because Equals is called on it. The enum values are formatted as decimal
            // text for the comparison, so text with leading zeros or spaces never matches.
            get
            {
                // The third alternative compares against the literal text "16" and, like the other
                // two, needs the LCDS flag. Further down, type "11" yields PCL from the type alone
                // without checking any job flag. For LGC7, OneBitTiff is tested before FIMPJob, so
                // with both flags set the result is OneBitTiff. Any other value, including
                // non-numeric text, falls through to None.
                if ((VpType.Equals(((int)PrintService.VP_TYPE.LGC3).ToString()) && this.LpdFtpLcdsJob) ||
                    (VpType.Equals(((int)PrintService.VP_TYPE.LGC4).ToString()) && this.LpdFtpLcdsJob) ||
                    (VpType.Equals(16.ToString()) && this.LpdFtpLcdsJob))
                    return PrintService.JobTemplateType.IJP_PRINT;
                else if ((VpType.Equals(((int)PrintService.VP_TYPE.LGC3).ToString()) && this.AfpdsJob) ||
                    (VpType.Equals(((int)PrintService.VP_TYPE.LGC4).ToString()) && this.AfpdsJob) ||
                    (VpType.Equals(((int)PrintService.VP_TYPE.LGC7).ToString()) && this.AfpdsJob))
                    return PrintService.JobTemplateType.AFP;
                else if (VpType.Equals(11.ToString()))
                    return PrintService.JobTemplateType.PCL;
                else if (VpType.Equals(((int)PrintService.VP_TYPE.LGC7).ToString()) && this.OneBitTiff)
                    return PrintService.JobTemplateType.OneBitTiff;
                else if (VpType.Equals(((int)PrintService.VP_TYPE.LGC7).ToString()) && this.FIMPJob)
                    return PrintService.JobTemplateType.FIMP;
                else
                    return PrintService.JobTemplateType.None;
            }
        }
        #endregion


        public string NameTypeLabel
        {
            // Built on each read from VpName and the looked-up label; a queue named "Q1" gives "Q1
            // : " followed by its type label.
            get { return VpName + " : " + TypeLabel; }
        }

        #endregion

        #region JobAccept

        private bool _acceptJob;
        public bool JobAccept
        {
            get
            {
                return _acceptJob;
            }
            set
            {
                _acceptJob = value;
                OnPropertyChanged("JobAccept");
            }
        }

        #endregion

        #region JobProcess

        private bool _processJob;
        public bool JobProcess
        {
            get
            {
                return _processJob;
            }
            set
            {
                _processJob = value;
                OnPropertyChanged("JobProcess");
            }
        }

        #endregion

        #region Template

        private string _template;
        public string Template
        {
            get
            {
                return _template;
            }
            set
            {
                _template = value;
                OnPropertyChanged("Template");
            }
        }

        #endregion

        #region VpComment

        private string _comment;
        public string VpComment
        {
            get
            {
                return _comment;
            }
            set
            {
                _comment = value;
                OnPropertyChanged("VpComment");
            }
        }

        #endregion

        #region RemovedType

        public int RemovedType
        {
            get { return _removedType; }
            set { _removedType = value; OnPropertyChanged("RemovedType"); }
        }

        private int _removedType;

        #endregion

        #region LprControlFile

        public bool LprControlFile
        {
            get { return _LprControlFile; }
            set { _LprControlFile = value; OnPropertyChanged("LprControlFile"); }
        }

        private bool _LprControlFile;

        #endregion

        #region LpdFtpNormalJob

        public bool LpdFtpNormalJob
        {
            get { return _LpdFtpNormalJob; }
            set { _LpdFtpNormalJob = value; OnPropertyChanged("LpdFtpNormalJob"); }
        }

        private bool _LpdFtpNormalJob;

        #endregion

        #region LpdFtpLcdsJob

        public bool LpdFtpLcdsJob
        {
            get { return _LpdFtpLcdsJob; }
            set { _LpdFtpLcdsJob = value; OnPropertyChanged("LpdFtpLcdsJob"); }
        }

        private bool _LpdFtpLcdsJob;

        #endregion

        #region AfpdsJob

        public bool AfpdsJob
        {
            get { return _afpdsJob; }
            set { _afpdsJob = value; OnPropertyChanged("AfpdsJob"); }
        }

        private bool _afpdsJob;

        #endregion

        #region PclJob

        public bool PclJob
        {
            get { return _pclJob; }
            set { _pclJob = value; OnPropertyChanged("PclJob"); }
        }

        private bool _pclJob;

        #endregion

        #region PclPortNumber

        public uint PclPortNumber
        {
            get { return _pclPortNumber; }
            set { _pclPortNumber = value; OnPropertyChanged("PclPortNumber"); }
        }

        private uint _pclPortNumber;

        #endregion


        #region LocalRemoteMode

        public int LocalRemoteMode
        {
            get { return _LocalRemoteMode; }
            set { _LocalRemoteMode = value; OnPropertyChanged("LocalRemoteMode"); }
        }

        private int _LocalRemoteMode;

        #endregion

        #region LocalSharedFolder

        public bool LocalSharedFolder
        {
            get { return _LocalSharedFolder; }
            set { _LocalSharedFolder = value; OnPropertyChanged("LocalSharedFolder"); }
        }

        private bool _LocalSharedFolder;

        #endregion

        #region RemoteHostName

        public string RemoteHostName
        {
            get { return _RemoteHostName; }
            set { _RemoteHostName = value; OnPropertyChanged("RemoteHostName"); }
        }

        private string _RemoteHostName;

        #endregion

        #region RemoteDomainName

        public string RemoteDomainName
        {
            get { return _RemoteDomainName; }
            set { _RemoteDomainName = value; OnPropertyChanged("RemoteDomainName"); }
        }

        private string _RemoteDomainName;

        #endregion

        #region RemoteFolderName

        public string RemoteFolderName
        {
            get { return _RemoteFolderName; }
            set { _RemoteFolderName = value; OnPropertyChanged("RemoteFolderName"); }
        }

        private string _RemoteFolderName;

        #endregion

        #region RemoteUserName

        public string RemoteUserName
        {
            get { return _RemoteUserName; }
            set { _RemoteUserName = value; OnPropertyChanged("RemoteUserName"); }
        }

        private string _RemoteUserName;

        #endregion

        #region JobType

        public int JobType
        {
            get { return _JobType; }
            set { _JobType = value; OnPropertyChanged("JobType"); }
        }

        private int _JobType;

        #endregion

        #region RecieveOrder

        /// <summary>
        /// Unlike its neighbours, this is an auto-property. It raises no change notification and
        /// the dictionary constructor never assigns it, so it stays 0 until set directly.
        /// </summary>
        public int RecieveOrder { get; set; }

        #endregion

        #region FIMPJob

        public bool FIMPJob
        {
            get { return _FIMPJob; }
            set { _FIMPJob = value; OnPropertyChanged("FIMPJob"); }
        }

        private bool _FIMPJob;

        #endregion

        #region CombinedJob

        public bool CombinedJob
        {
            get { return _CombinedJob; }
            set { _CombinedJob = value; OnPropertyChanged("CombinedJob"); }
        }

        private bool _CombinedJob;

        #endregion

        #region JmfHotfolderMode

        public int JmfHotfolderMode
        {
            get { return _JmfHotfolderMode; }
            set { _JmfHotfolderMode = value; OnPropertyChanged("JmfHotfolderMode"); }
        }

        private int _JmfHotfolderMode;

        #endregion

        #region IsJobAcceptText
        /// <summary>
        /// Recomputed from JobAccept on every read. It returns the shared check-mark resource
        /// string when the flag is true and an empty string when it is false.
        /// </summary>
        public string IsJobAcceptText
        {
            get
            {
                if (JobAccept)
                {
                    return ApplicationStrings.common_checkMark_string;
                }
                else
                {
                    return "";
                }
            }
        }
        #endregion

        #region IsJobProcessText
        /// <summary>
        /// Same rule as IsJobAcceptText, driven by JobProcess.
        /// </summary>
        public string IsJobProcessText
        {
            get
            {
                if (JobProcess)
                {
                    return ApplicationStrings.common_checkMark_string;
                }
                else
                {
                    return "";
                }
            }
        }
        #endregion

        #region IppImageCheck

        /// <summary>
        /// analyze tiff image check
        /// </summary>
        public bool IppImageCheck
        {
            get { return _IppImageCheck; }
            set { _IppImageCheck = value; OnPropertyChanged("IppImageCheck"); }
        }

        private bool _IppImageCheck = false;
        #endregion

        #region IppImageFolder

        public string IppImageFolder
        {
            get { return _IppImageFolder; }
            set { _IppImageFolder = value; OnPropertyChanged("IppImageFolder"); }
        }
        /// <summary>
        /// Starts as an empty string rather than null, so a queue whose dictionary has no
        /// "IppImageFolder" key still reads as "".
        /// </summary>
        private string _IppImageFolder = string.Empty;
        #endregion

        #region LprImageCheck

        /// <summary>
        /// analyze tiff image check
        /// </summary>
        public bool LprImageCheck
        {
            get { return _LprImageCheck; }
            set { _LprImageCheck = value; OnPropertyChanged("LprImageCheck"); }
        }

        private bool _LprImageCheck = false;
        #endregion

        #region LprImageFolder

        public string LprImageFolder
        {
            get { return _LprImageFolder; }
            set { _LprImageFolder = value; OnPropertyChanged("LprImageFolder"); }
        }
        /// <summary>
        /// Same empty-string default, applied when "LprImageFolder" is missing.
        /// </summary>
        private string _LprImageFolder = string.Empty;
        #endregion

        #region OneBitTiff

        /// <summary>
        /// OneBitTiff Image
        /// </summary>
        public bool OneBitTiff
        {
            get { return _OneBitTiff; }
            set { _OneBitTiff = value; OnPropertyChanged("OneBitTiff"); }
        }

        private bool _OneBitTiff;

        #endregion


    }
}

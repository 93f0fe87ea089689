/*
 * Represents one job template as a bindable item built from a service property dictionary. The
 * main constructor copies recognised keys through the property setters and strips hidden queue
 * names out of the "Printers" list. It then copies Name and Comment into DisplayName and
 * DisplayComment and stores the template type passed by the caller. The two locale helpers read
 * alternative names and comments from a dictionary but only return a string; assigning the result
 * is up to the caller.
 */
using CALTAVIA.PPSP.Framework.Models;
using CALTAVIA.PPSP.PrintService;
 
namespace CALTAVIA.PPSP.Framework.Queue.Models
{

    /// <summary>
    /// テンプレートアイテムモデルのクラス
    /// </summary>
    public class TemplateItemModel : ItemModel
    {

        #region Properties

        #region TemplateId

        /// <summary>
        /// The key order matters: "Name" sets this ID too, and a later "TemplateId" key sets its
        /// own value.
        /// </summary>
        private string _templateId;
        public string TemplateId
        {
            get
            {
                return _templateId;
            }
            set
            {
                _templateId = value;
                OnPropertyChanged("TemplateId");
            }
        }

        #endregion
        #region Name

        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                // Writes the field directly, so assigning Name changes TemplateId without raising
                // a "TemplateId" notification.
                _templateId = value;
                OnPropertyChanged("Name");
            }
        }

        #endregion
        #region Printers

        private string _printers;
        public string Printers
        {
            get
            {
                return _printers;
            }
            set
            {
                _printers = value;
                OnPropertyChanged("Printers");
            }
        }

        #endregion
        #region Comment

        private string _comment;
        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                _comment = value;
                OnPropertyChanged("Comment");
            }
        }

        #endregion
        #region Assigned

        private bool _assigned;
        public bool Assigned
        {
            get
            {
                return _assigned;
            }
            set
            {
                _assigned = value;
                OnPropertyChanged("Assigned");
            }
        }

        #endregion
        #region CanModify

        /// <summary>
        /// Defaults to true, so a template made by the parameterless constructor, or one whose
        /// dictionary has no "CanModify" key, stays modifiable.
        /// </summary>
        private bool _canModify = true;
        public bool CanModify
        {
            get
            {
                return _canModify;
            }
            set
            {
                _canModify = value;
                OnPropertyChanged("CanModify");
            }
        }

        #endregion
        #region Type

        private JobTemplateType _type;
        public JobTemplateType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
                OnPropertyChanged("Type");
            }
        }

        #endregion

        /// <summary>
        /// Empty string rather than null until assigned; the dictionary constructor overwrites it
        /// with Name after reading all keys.
        /// </summary>
        private string _displayName = string.Empty;
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        private string _displayComment = string.Empty;
        public string DisplayComment
        {
            get
            {
                return _displayComment;
            }
            set
            {
                _displayComment = value;
                OnPropertyChanged("DisplayComment");
            }
        }

        #endregion
        #region Constructor

        /// <summary>
        /// テンプレートアイテムモデルを作成します
        /// </summary>
        public TemplateItemModel(PropDict dict, JobTemplateType type)
        {
            // A null item list returns at once, leaving Type at its default and DisplayName and
            // DisplayComment empty, because the assignments at the end are skipped.
            if (dict.item == null)
            {
                return;
            }

            foreach (PropKeyValue item in dict.item)
            {
                switch (item.key)
                {
                    case "TemplateId":
                        this.TemplateId = (string)item.val;
                        break;
                    case "Name":
                        this.Name = (string)item.val;
                        break;
                    case "Printers":
                        this.Printers = "";
                        // Entries containing both '<' and '>' are dropped and the rest are
                        // re-joined. For example, "P1;<BLADE>;P2" becomes "P1;P2;" and then
                        // "P1;P2". "P1;;" becomes "P1;;;", and TrimEnd removes every trailing ';',
                        // giving "P1".
                        string[] printersStrArray = ((string)item.val).Split(';');
                        for (int index = 0; index < printersStrArray.Length; index++)
                        {
                            string printerStr = printersStrArray[index];
                            // UPD側キュー名称（<BLADE>など）は非表示に対応
                            if (!(printerStr.Contains("<") && printerStr.Contains(">")))
                            {
                                this.Printers += printerStr + ";";
                            }
                        }
                        // If every entry was hidden, Printers stays "" and the trim is skipped.
                        if (this.Printers.Length > 0)
                        {
                            this.Printers = this.Printers.TrimEnd(';');  // trim last ';'
                        }
                        break;
                    case "Comment":
                        this.Comment = (string)item.val;
                        break;
                    case "Assigned":
                        this.Assigned = (bool)item.val;
                        break;
                    case "CanModify":
                        this.CanModify = (bool)item.val;
                        break;
                }
            }

            // Runs after the loop, so it uses the final Name and Comment whatever the key order;
            // names from GetCurrentLocaleName are not applied here.
            DisplayName = Name;
            DisplayComment = Comment;
            // The type comes from the caller, not from the dictionary.
            Type = type;
        }

        /// <summary>
        /// Returns Name, which is null for an item made with the parameterless constructor or from
        /// a dictionary without "Name".
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        public TemplateItemModel()
        { }

        /// <summary>
        /// Uses "DisplayNameJP" only when the current locale is exactly "ja-JP", and
        /// "DisplayNameEN" otherwise. A missing key or an empty value falls back to orgName; for
        /// example, locale "en-US" with DisplayNameEN set to "" returns orgName.
        /// </summary>
        public string GetCurrentLocaleName(PropDict dict, string orgName)
        {
            string localeName = orgName;
            if ("ja-JP".Equals(AppSettings.Current.CurrentLocale))
            {
                if (dict.Contains("DisplayNameJP") && !string.Empty.Equals(dict.Get<string>("DisplayNameJP")))
                {
                    localeName = dict.Get<string>("DisplayNameJP");
                }
            }
            else
            {
                if (dict.Contains("DisplayNameEN") && !string.Empty.Equals(dict.Get<string>("DisplayNameEN")))
                {
                    localeName = dict.Get<string>("DisplayNameEN");
                }
            }

            return localeName;
        }

        /// <summary>
        /// Same selection as GetCurrentLocaleName, using "CommentJP" and "CommentEN", with
        /// orgComment as the fallback.
        /// </summary>
        public string GetCurrentLocaleComment(PropDict dict, string orgComment)
        {
            string localeComment = orgComment;
            if ("ja-JP".Equals(AppSettings.Current.CurrentLocale))
            {
                if (dict.Contains("CommentJP") && !string.Empty.Equals(dict.Get<string>("CommentJP")))
                {
                    localeComment = dict.Get<string>("CommentJP");
                }
            }
            else
            {
                if (dict.Contains("CommentEN") && !string.Empty.Equals(dict.Get<string>("CommentEN")))
                {
                    localeComment = dict.Get<string>("CommentEN");
                }
            }

            return localeComment;
        }
        #endregion
    }
}

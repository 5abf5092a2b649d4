/*
 * Holds one set of registration details (name, email, company, country code and two email opt-in
 * flags) and tracks whether they differ from a baseline. Each property setter stores a changed
 * value and calls UpdateIsDirty, which compares all six values with the baseline fields and sets
 * IsDirty. IsDirty raises IsDirtyChanged only when its value flips. ResetIsDirty and SetOrigVals
 * replace the baseline and recompute the flag. GetRegInfoFromXml and GetSavedRegInfoFromXmlFile
 * build a new instance from XML text or from the file at Global.PrefsRegFullPath, and Save writes
 * the current values back there as UTF-8 XML using the same element names.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace FenbeZo
{
    public class SRS1CSRegInfo
    {
        /// <summary>
        /// Only whether origVals is null matters, since none of its values are read. A non-null
        /// argument makes ResetIsDirty take this instance's defaults as the baseline. Those
        /// defaults already equal the initial baseline fields, so the new instance starts not dirty
        /// either way.
        /// </summary>
        public SRS1CSRegInfo(SRS1CSRegInfo origVals = null)
        {
            if (origVals != null)
            {
                ResetIsDirty();
            }
        }

        #region Private Members

        /// <summary>
        /// Element names shared by both readers and by GetXml. Renaming one changes the file
        /// format, and files written with the old name no longer yield that value on load.
        /// </summary>
        private readonly string _CSRS1CSRegInfo = "SRS1CSRegInfo";
        private readonly string _CName = "Name";
        private readonly string _CEmail = "Email";
        private readonly string _CCompany = "Company";
        private readonly string _CCountryCode = "CountryCode";
        private readonly string _CEmailProductInfo = "EmailProductInfo";
        private readonly string _CEmailDataFitTipsAndNewsletter = "EmailDataFitTipsAndNewsletter";

        /// <summary>
        /// Current values. Strings start empty and both opt-in flags start true; a reader leaves a
        /// flag at true when its element is missing or not a valid boolean.
        /// </summary>
        private string _name = string.Empty;
        private string _email = string.Empty;
        private string _company = string.Empty;
        private string _countryCode = string.Empty;
        private bool _emailProductInfo = true;
        private bool _emailExcelTips = true;

        /// <summary>
        /// Baseline that UpdateIsDirty compares against. Its defaults match the current values
        /// above, so a fresh instance has IsDirty false.
        /// </summary>
        private string _nameOrig = string.Empty;
        private string _emailOrig = string.Empty;
        private string _companyOrig = string.Empty;
        private string _countryCodeOrig = string.Empty;
        private bool _emailProductInfoOrig = true;
        private bool _emailExcelTipsOrig = true;
        private bool _isDirty = false;

        #endregion

        #region Public Methods

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    UpdateIsDirty();
                }
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                if (string.Compare(_email, value, StringComparison.InvariantCultureIgnoreCase) != 0)
                {
                    _email = value;
                    UpdateIsDirty();
                }
            }
        }

        public string Company
        {
            get
            {
                return _company;
            }
            set
            {
                if (string.Compare(_company, value, StringComparison.InvariantCulture) != 0)
                {
                    _company = value;
                    UpdateIsDirty();
                }
            }
        }

        public string CountryCode
        {
            get
            {
                return _countryCode;
            }
            set
            {
                if (string.Compare(_countryCode, value, StringComparison.InvariantCulture) != 0)
                {
                    _countryCode = value;
                    UpdateIsDirty();
                }
            }
        }

        public bool EmailProductInfo
        {
            get
            {
                return _emailProductInfo;
            }
            set
            {
                if (_emailProductInfo != value)
                {
                    _emailProductInfo = value;
                    UpdateIsDirty();
                }
            }
        }

        public bool EmailExcelTips
        {
            get
            {
                return _emailExcelTips;
            }
            set
            {
                if (_emailExcelTips != value)
                {
                    _emailExcelTips = value;
                    UpdateIsDirty();
                }
            }
        }

        [field: NonSerialized]
        public event EventHandler IsDirtyChanged;

        /// <summary>
        /// The setter is public, so callers can force the flag. The next property change or
        /// baseline update recomputes it from the values.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                if (_isDirty != value)
                {
                    _isDirty = value;
                    // Raised only on a transition: once when the first field diverges from the
                    // baseline, and once when the last differing field is set back.
                    if (IsDirtyChanged != null)
                    {
                        IsDirtyChanged(this, new EventArgs());
                    }
                }
            }
        }


        /// <summary>
        /// Uses this instance only for its element-name fields and returns a new object. Returns
        /// null when the text is not well-formed XML or has no SRS1CSRegInfo element.
        /// </summary>
        public SRS1CSRegInfo GetRegInfoFromXml(string xml)
        {
            SRS1CSRegInfo rtn = new SRS1CSRegInfo();
            XDocument doc = null;
            try
            {
                doc = XDocument.Parse(xml);
            }
            catch
            {
            }

            if (doc == null)
            {
                return null;
            }

            // Descendants searches at any depth, so the root may be nested inside other markup.
            // The first match in document order is used, and the same holds for each child below.
            XElement elem = doc.Descendants(this._CSRS1CSRegInfo).FirstOrDefault();
            if (elem == null)
            {
                return null;
            }

            XElement elemName = elem.Descendants(this._CName).FirstOrDefault();
            if (elemName != null)
            {
                rtn.Name = elemName.Value;
            }

            XElement elemEmail = elem.Descendants(this._CEmail).FirstOrDefault();
            if (elemEmail != null)
            {
                rtn.Email = elemEmail.Value;
            }

            XElement elemCompany = elem.Descendants(this._CCompany).FirstOrDefault();
            if (elemCompany != null)
            {
                rtn.Company = elemCompany.Value;
            }

            XElement elemCountry = elem.Descendants(this._CCountryCode).FirstOrDefault();
            if (elemCountry != null)
            {
                rtn.CountryCode = elemCountry.Value;
            }

            XElement productInfo = elem.Descendants(this._CEmailProductInfo).FirstOrDefault();
            bool bTmp;
            // A missing element, or a value bool.TryParse rejects, leaves the default true.
            // TryParse accepts "true" or "false" in any case, which covers what GetXml writes.
            if (productInfo != null && bool.TryParse(productInfo.Value, out bTmp))
            {
                rtn.EmailProductInfo = bTmp;
            }

            XElement excelTips = elem.Descendants(this._CEmailDataFitTipsAndNewsletter).FirstOrDefault();
            if (excelTips != null && bool.TryParse(excelTips.Value, out bTmp))
            {
                rtn.EmailExcelTips = bTmp;
            }

            // Values went through the setters against the default baseline, so IsDirty is true
            // whenever a loaded value differs from the defaults. Call ResetIsDirty or SetOrigVals
            // to make the loaded values the baseline.
            return rtn;

        }

        /// <summary>
        /// Returns null when the path is blank, the file is absent, or the file cannot be read or
        /// parsed. As with GetRegInfoFromXml, the result is dirty if its values differ from the
        /// defaults.
        /// </summary>
        public SRS1CSRegInfo GetSavedRegInfoFromXmlFile()
        {
            SRS1CSRegInfo rtn = new SRS1CSRegInfo();

            string regPath = Global.PrefsRegFullPath;
            if (string.IsNullOrWhiteSpace(regPath) || !File.Exists(regPath))
            {
                return null;
            }

            string xml = string.Empty;
            try
            {
                if (File.Exists(regPath))
                {
                    xml = File.ReadAllText(regPath);
                }
            }
            catch
            {
            }

            XElement elem = null;
            try
            {
                // A failed read leaves xml empty, and parsing an empty string throws, so both
                // failures end with elem null.
                elem = XDocument.Parse(xml).Descendants(this._CSRS1CSRegInfo).FirstOrDefault();
            }
            catch
            {
            }

            if (elem == null)
            {
                return null;
            }

            rtn.Name = GetChildValFromXElem(elem, this._CName);
            rtn.Email = GetChildValFromXElem(elem, this._CEmail);
            rtn.Company = GetChildValFromXElem(elem, this._CCompany);
            rtn.CountryCode = GetChildValFromXElem(elem, this._CCountryCode);

            bool bTmp;
            // A missing flag arrives as an empty string from GetChildValFromXElem, which TryParse
            // rejects, so the flag stays true.
            if (bool.TryParse(GetChildValFromXElem(elem, this._CEmailProductInfo), out bTmp))
            {
                rtn.EmailProductInfo = bTmp;
            }

            if (bool.TryParse(GetChildValFromXElem(elem, this._CEmailDataFitTipsAndNewsletter), out bTmp))
            {
                rtn.EmailExcelTips = bTmp;
            }

            return rtn;
        }

        /// <summary>
        /// Overwrites the file at Global.PrefsRegFullPath with GetXml's output. Returns false for a
        /// blank path, empty XML or any exception (for example a missing folder or denied access),
        /// and true otherwise. IsDirty is left unchanged.
        /// </summary>
        public bool Save()
        {
            string regPath = Global.PrefsRegFullPath;
            if (string.IsNullOrWhiteSpace(regPath))
            {
                return false;
            }

            try
            {
                string xml = GetXml();
                if (string.IsNullOrWhiteSpace(xml))
                {
                    return false;
                }

                File.WriteAllText(regPath, xml);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Makes the current values the baseline. Every value then equals its baseline, so the
        /// closing UpdateIsDirty sets IsDirty to false and raises IsDirtyChanged if the flag had
        /// been true.
        /// </summary>
        public void ResetIsDirty()
        {
            _isDirtyChangedSuspended = true;
            try
            {
                _nameOrig = _name;
                _emailOrig = _email;
                _companyOrig = _company;
                _countryCodeOrig = _countryCode;
                _emailProductInfoOrig = _emailProductInfo;
                _emailExcelTipsOrig = _emailExcelTips;
            }
            finally
            {
                _isDirtyChangedSuspended = false;
            }

            UpdateIsDirty();
        }

        /// <summary>
        /// Takes the baseline from another instance; regOrig must not be null because its
        /// properties are read directly. The recompute marks this instance dirty if any value
        /// differs, for example Name "Ann" against regOrig.Name "Bob".
        /// </summary>
        public void SetOrigVals(SRS1CSRegInfo regOrig)
        {
            _isDirtyChangedSuspended = true;
            try
            {
                _nameOrig = regOrig.Name;
                _emailOrig = regOrig.Email;
                _companyOrig = regOrig.Company;
                _countryCodeOrig = regOrig.CountryCode;
                _emailProductInfoOrig = regOrig.EmailProductInfo;
                _emailExcelTipsOrig = regOrig.EmailExcelTips;
            }
            finally
            {
                _isDirtyChangedSuspended = false;
            }

            UpdateIsDirty();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// While this is true, UpdateIsDirty returns at once. The baseline methods set it around
        /// their copying and then call UpdateIsDirty once afterwards.
        /// </summary>
        private bool _isDirtyChangedSuspended = false;
        private void UpdateIsDirty()
        {
            if (_isDirtyChangedSuspended)
            {
                return;
            }

            // Email is compared ignoring case, as in its setter. A single differing value is
            // enough to make the instance dirty.
            IsDirty = string.Compare(Name, _nameOrig, StringComparison.InvariantCulture) != 0 ||
                string.Compare(Email, _emailOrig, StringComparison.InvariantCultureIgnoreCase) != 0 ||
                string.Compare(Company, _companyOrig, StringComparison.InvariantCulture) != 0 ||
                string.Compare(CountryCode, _countryCodeOrig, StringComparison.InvariantCulture) != 0 ||
                this.EmailProductInfo != _emailProductInfoOrig || this.EmailExcelTips != _emailExcelTipsOrig;
        }

        /// <summary>
        /// Builds the root element with one child per value. LINQ to XML writes the booleans as
        /// "true" or "false", which the readers parse back. EmailExcelTips is stored under the
        /// EmailDataFitTipsAndNewsletter element name.
        /// </summary>
        private string GetXml()
        {
            XDocument xDoc = new XDocument(

                new XElement(this._CSRS1CSRegInfo,
                    new XElement(_CName, Name),
                    new XElement(_CEmail, Email),
                    new XElement(_CCompany, Company),
                    new XElement(_CCountryCode, CountryCode),
                    new XElement(_CEmailProductInfo, EmailProductInfo),
                    new XElement(_CEmailDataFitTipsAndNewsletter, EmailExcelTips)
                )
            );

            xDoc.Declaration = new XDeclaration("1.0", "UTF-8", null);

            StringBuilder sb = new StringBuilder();
            // A plain StringWriter reports UTF-16, and XDocument.Save takes the declaration's
            // encoding from the writer. This writer therefore makes the declaration say utf-8,
            // matching the UTF-8 text that File.WriteAllText produces in Save.
            using (TextWriter writer = new Utf8StringWriter(sb))
            {
                xDoc.Save(writer);
            }

            return sb.ToString();
        }

        /// <summary>
        /// A StringWriter whose Encoding property reports UTF-8; the text still accumulates in the
        /// given StringBuilder.
        /// </summary>
        public class Utf8StringWriter : StringWriter
        {
            public Utf8StringWriter(StringBuilder sb)
                : base(sb)
            { }

            public override Encoding Encoding
            {
                get { return System.Text.Encoding.UTF8; }
            }
        }

        /// <summary>
        /// Returns the text of the first descendant named childKeyName. Returns an empty string
        /// when there is no such child or the lookup throws.
        /// </summary>
        private string GetChildValFromXElem(XElement elem, string childKeyName)
        {
            string rtn = string.Empty;
            try
            {
                XElement childToUse = elem.Descendants(childKeyName).FirstOrDefault();
                if (childToUse != null)
                {
                    rtn = childToUse.Value;
                }

            }
            catch 
            { 
            }

            return rtn;
        }
        #endregion
    }
}

/*
 * Represents one bill-of-materials line for an element id, resolving its descriptive data once in
 * the constructor from DAL's loaded tables. Lookup tries the user element table first, then the
 * shared elements table, and otherwise builds a placeholder flagged IDnotFound. Only UseInTheBOM,
 * Quantity and Comment can change after construction, and each of their setters raises
 * PropertyChanged for bound views. ToXElement serialises the line to a Row element. The static
 * GetSupplier and GetCode pick location-specific values by DAL.preferences.Location, falling back
 * to the base value.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Xml.Linq;

namespace IXDELOR
{
    public class Part : INotifyPropertyChanged
    {  
        int _id_default_heading;
        int _id_group;
        string _id_element;
        string _longName;
        string _code;
        string _supplier;
        string _unit;
        double _weight;
        decimal _price;
        bool _useInTheBOM;
        double _quantity;
        string _comment;
        bool _idNotFound;
        bool _isUserPart;
        string _targetHeaderName;
        int _targetHeaderOrder;

        #region get_set
        public int Id_default_heading { get { return _id_default_heading; } }
        public int Id_group { get { return _id_group; } }
        public string ID_element { get { return _id_element; } }
        public string LongName { get { return _longName; } }
        public string Code { get { return _code; } }
        public string Supplier { get { return _supplier; } }
        public string Unit { get { return _unit; } }
        public double Weight { get { return _weight; } }
        public decimal Price { get { return _price; } }
        public bool UseInTheBOM 
        { 
            get { return _useInTheBOM; }
            set
            {
                _useInTheBOM = value;
                OnPropertyChanged("UseInTheBOM");
            }
        }
        public double Quantity 
        {
            get { return _quantity; }
            set
            {
                _quantity = value;
                OnPropertyChanged("Quantity");
            }
        }
        public string Comment 
        { 
            get { return _comment; }
            set
            {
                _comment = value;
                OnPropertyChanged("Comment");
            }
        
        }

        public bool IDnotFound { get { return _idNotFound; } }
        public bool IsUserPart { get { return _isUserPart; } }
        public string TargetHeaderName { get { return _targetHeaderName; } }
        public int TargetHeaderOrder { get { return _targetHeaderOrder; } }

        /// <summary>
        /// A zero weight displays as an empty string rather than 0. Other values use the
        /// preferences culture, so 1.5 shows as 1,5 under a culture with a comma decimal separator.
        /// </summary>
        public string WeightToString
        {
            get
            {
                if (Weight == 0) { return ""; }
                else { return Weight.ToString(DAL.preferences.Culture); }
            } 
        }
        public string QuantityToString
        {
            get
            {
                // As with weight, a zero quantity displays as an empty string.
                if (Quantity == 0) { return ""; }
                else { return Quantity.ToString(DAL.preferences.Culture); }
            }
        }
        #endregion

        #region Constructor
        public Part(string id_element, double quantity, bool useInTheBOM, string comment = "")
        {
            _id_element = id_element;
            _quantity = quantity;   
            _useInTheBOM = useInTheBOM;

            // Quantity, BOM flag and comment come from the caller, and a null comment is stored as
            // empty.
            _comment = comment ?? string.Empty;

            DataTable tableHeadings = DAL.myDataSet.Tables["specification_headings"];
            DataTable tableUnits = DAL.myDataSet.Tables["units"];

            // User elements take precedence, so an id present in both the user and shared tables
            // is read from the user row. User parts get price 0, leave Id_group at 0, and read
            // code and supplier directly without the location lookup.
            if (DAL.userDB.UserElements.Rows.Contains(id_element))
            {
                DataRow row = DAL.userDB.UserElements.Rows.Find(id_element);
                _id_default_heading = row.Field<int>("id_default_heading");
                _longName = DAL.GetLocalizedText(row, "longName");
                _code = row.Field<string>("code") ?? string.Empty;
                _supplier = row.Field<string>("originFactory") ?? string.Empty;
                _unit = row.Field<string>("unit") ?? string.Empty;
                _weight = row.Field<double?>("weight") == null ? 0 : (double)row.Field<double?>("weight");             
                _price = 0;                
                _idNotFound = false;
                _isUserPart = true;
                // The heading row found by id_default_heading supplies both the localized heading
                // name and its sort order.
                int targetHeadingId = row.Field<int>("id_default_heading");
                _targetHeaderName = DAL.GetLocalizedText(tableHeadings.Rows.Find(targetHeadingId),"heading");
                _targetHeaderOrder = tableHeadings.Rows.Find(targetHeadingId).Field<int>("order");
            }
            else if (DAL.myDataSet.Tables["elements"].Rows.Contains(id_element))
            {
                DataRow row = DAL.myDataSet.Tables["elements"].Rows.Find(id_element);
                _id_default_heading = row.Field<int>("id_default_heading");
                _id_group = row.Field<int>("id_group");             
                _longName = DAL.GetLocalizedText(row, "longName");
                // Code and supplier go through the location-aware helpers below. The unit column
                // holds a key into the units table, and the stored unit is that row's localized
                // text.
                _code = GetCode(row);
                _supplier = GetSupplier(row.Field<string>("originFactory")) ?? string.Empty; ;
                _unit = DAL.GetLocalizedText(tableUnits.Rows.Find(row.Field<string>("unit")), "unit");
                _weight = row.Field<double?>("weight") == null ? 0 : (double)row.Field<double?>("weight");
                // A null weight or price in the row becomes 0.
                _price = row.Field<decimal?>("price") == null ? 0 : (decimal)row.Field<decimal?>("price");
                _idNotFound = false;
                _isUserPart = false;
                int targetHeadingId = row.Field<int>("id_default_heading");
                _targetHeaderName = DAL.GetLocalizedText(tableHeadings.Rows.Find(targetHeadingId), "heading");
                _targetHeaderOrder = tableHeadings.Rows.Find(targetHeadingId).Field<int>("order");
            }
            else
            {
                _id_default_heading = 0;
                // For an unknown id, the id itself becomes the name and the unit is the units row
                // keyed by the literal below. The line goes under heading 0, so that heading row
                // has to exist for this branch to complete.
                _longName = id_element;
                _code = string.Empty;
                _supplier = string.Empty;
                _unit = DAL.GetLocalizedText(tableUnits.Rows.Find("шт."), "unit"); 
                _weight = 0;
                _price = 0;
                _idNotFound = true;
                _isUserPart = false;
                _targetHeaderName = DAL.GetLocalizedText(tableHeadings.Rows.Find(0), "heading");
                _targetHeaderOrder = tableHeadings.Rows.Find(0).Field<int>("order");
            }
        }
        #endregion

        #region Methods
        public XElement ToXElement()
        {
            string weight;
            // As in WeightToString, a zero weight is written as an empty attribute.
            if (_weight == 0) 
            {
                weight = "";
            }
            else
            {
                weight = _weight.ToString(DAL.preferences.Culture);
            }
            // number is always empty and mark carries the element id. count is formatted with
            // en-US, so a quantity of 2.5 is written "2.5" whatever the preferences culture, while
            // weight follows that culture.
            return new XElement("Row",
                        new XAttribute("number", string.Empty),
                        new XAttribute("name", _longName),
                        new XAttribute("mark", _id_element),
                        new XAttribute("code", _code),
                        new XAttribute("originFactory", _supplier),
                        new XAttribute("unit", _unit),
                        new XAttribute("count", _quantity.ToString(System.Globalization.CultureInfo.GetCultureInfo("en-US"))),
                        new XAttribute("weight", weight),
                        new XAttribute("comment",  _comment));
        }
        /// <summary>
        /// Finds the supplier row by key and returns its value in the column named after the
        /// current location. When no such column exists, or its value is null, the key itself is
        /// returned. For example, with location X and a non-null X column, that column's text is
        /// returned.
        /// </summary>
        public static string GetSupplier(string supplier)
        {
            DataTable tableSuppliers = DAL.myDataSet.Tables["suppliers"];
            DataRow supplierRow = tableSuppliers.Rows.Find(supplier);
            string location = DAL.preferences.Location;
            string locatedSupplier;
            if (!tableSuppliers.Columns.Contains(location))
            { 
                locatedSupplier = supplier; 
            }
            else if (supplierRow.Field<string>(location) == null)
            {
                locatedSupplier = supplier;
            }
            else
            {
                locatedSupplier = supplierRow.Field<string>(location);
            }
            return locatedSupplier;
        }
        public static string GetCode(DataRow elementRow)
        { 
            DataTable tableElements = DAL.myDataSet.Tables["elements"];
            string baseName = "code";
            // Looks for a column named code_ plus the location, e.g. code_X for location X. If
            // that column is missing, or null in this row, the plain code column is used, and a
            // null there yields an empty string.
            string locCodeName = baseName + "_" + DAL.preferences.Location;
            string locatedCode = string.Empty;
            if (!tableElements.Columns.Contains(locCodeName))
            {
                return elementRow.Field<string>(baseName) ?? string.Empty;
            }
            else if (elementRow.Field<string>(locCodeName) == null)
            {
                locatedCode = elementRow.Field<string>(baseName) ?? string.Empty;
            }
            else
            {
                locatedCode = elementRow.Field<string>(locCodeName) ?? string.Empty; ;
            }
            return locatedCode;
        }
        #endregion

        #region NotifyPropert
        public event PropertyChangedEventHandler PropertyChanged;

        internal void OnPropertyChanged(string prop)
        {
            // Raises PropertyChanged with the given name only when there are subscribers.
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(prop)); }
        }
        #endregion
    }
}

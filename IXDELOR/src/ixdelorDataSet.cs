using System.Data;

namespace IXDELOR
{
    /// <summary>
    /// Набор данных справочника: таблицы, типы колонок и первичные ключи из встроенной схемы ixdelorDataSet.xsd
    /// </summary>
    class ixdelorDataSet : DataSet
    {
        public ixdelorDataSet()
        {
            using (var schema = typeof(ixdelorDataSet).Assembly.GetManifestResourceStream(typeof(ixdelorDataSet), "ixdelorDataSet.xsd"))
                ReadXmlSchema(schema);
        }
    }
}

/*
 * Collects the names of the locked layers in the active drawing by reading the layer table in a
 * single transaction.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace IXDELOR
{
    public partial class Commands
    {
        /// <summary>
        /// Имена заблокированных слоёв активного чертежа
        /// </summary>
        private static List<string> GetLockedLayersList()
        {
            List<string> layers = new List<string>();
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            // The layer table and its records are opened for read only; Commit just ends the
            // transaction.
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                LayerTable layerTable = (LayerTable)trans.GetObject(db.LayerTableId, OpenMode.ForRead);
                foreach (ObjectId layerId in layerTable)
                {
                    LayerTableRecord layer = (LayerTableRecord)trans.GetObject(layerId, OpenMode.ForRead);
                    if (layer.IsLocked)
                        layers.Add(layer.Name);
                }
                trans.Commit();
            }
            return layers;
        }
    }
}

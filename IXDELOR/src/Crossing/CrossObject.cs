namespace IXDELOR.Crossing
{
    using Autodesk.AutoCAD.Geometry;


    /// <summary>
    /// Пересечение
    /// </summary>
    internal static class CrossObject
    {
        /// <summary>
        /// Верхняя точка
        /// </summary>
        public static Point3d TopPoint { get; set; }
    }
}

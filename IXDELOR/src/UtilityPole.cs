using Autodesk.AutoCAD.Geometry;

namespace IXDELOR
{
    /// <summary>
    /// Класс "Опора ВЛ"
    /// </summary>
    public class UtilityPole
    {
        /// <summary>
        /// Номер опоры ВЛ
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        /// Высота опоры ВЛ
        /// </summary>
        public double Height { get; set; }
        /// <summary>
        /// Координаты опоры ВЛ
        /// </summary>
        public Point3d Position { get; set; }

        /// <summary>
        /// Создает новый экземпляр класса UtilityPole
        /// </summary>
        /// <param name="number">Номер опоры ВЛ</param>
        /// <param name="height">Высота опоры ВЛ</param>
        /// <param name="position">Координаты опоры ВЛ</param>
        public UtilityPole(string number, double height, Point3d position)
        {
            // Values are stored as given; number and height are not validated.
            Number = number;
            Height = height;
            Position = position;
        }

        /// <summary>
        /// Создает новый экземпляр класса UtilityPole
        /// </summary>
        public UtilityPole()
        {
            // Defaults: number "0", zero height, and the origin as position.
            Number = "0";
            Height = 0.0;
            Position = new Point3d(0.0, 0.0, 0.0);
        }
    }
}

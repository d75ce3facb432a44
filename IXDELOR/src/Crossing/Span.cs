using System;

namespace IXDELOR.Crossing
{
    /// <summary>
    /// Mutable holder of one span's sag, length, distance and clearance values; setters accept any
    /// double unchecked.
    /// </summary>
    class Span
    {
        /// <summary>
        /// SagOfWire isn't assigned here, but as an auto-property it still starts at 0.0, so every
        /// value begins at zero.
        /// </summary>
        public Span()
        {
            SagOfWire_mid = 0.0D;
            Lenght = 0.0D;
            uPole1ToObjectDistance = 0.0D;
            Clearance= 0.0D;//余距
        }
        public double SagOfWire_mid { get; set; }
        public double SagOfWire { get; set; }

        public double Lenght { get; set; }

        /// <summary>
        /// 第一档导线悬挂点到异物的水平距离
        /// </summary>
        public double uPole1ToObjectDistance { get; set; }

        /// <summary>
        /// 余距
        /// </summary>
        public double Clearance { get; set; }
    }
}

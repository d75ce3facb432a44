namespace Mech
{
    /// <summary>
    /// One climatic combination. t and γ are fixed at construction, while σ, T and f are filled in
    /// by Calculate.
    /// </summary>
    public class State
    {
        public string ModeName { get; private set; }
        /// <summary>
        /// Температура
        /// </summary>
        public double t { get; private set; }
        /// <summary>
        /// Коэффициент нагрузки
        /// </summary>
        public double γ { get; private set; }
        /// <summary>
        /// Удельное тяжение
        /// </summary>
        public double σ { get; set; }
        /// <summary>
        /// Стрела провеса [м]
        /// </summary>
        public double f { get; set; }
        /// <summary>
        /// Тяжение провода в [Н]
        /// </summary>
        public double T { get; set; }
        /// <summary>
        /// Results start at zero until solved.
        /// </summary>
        public State(string name, double temperature, double gamma)
        {
            this.ModeName = name;
            this.t = temperature;
            this.γ = gamma;
            this.σ = 0;
            this.f = 0;
            this.T = 0;
        }

    }
}

using System;

namespace TalnoZa.Progressions
{
    /// <summary>
    /// Classe de progressão de acordo com a fórmula do Movimento Retilineo
    /// Uniforme Variado.
    /// </summary>
    public class MRUVProgression : ProgressionBase
    {
        private double mdblInitialSpeed;
        private int mintCurrentTime;
        private double mdblAcceleration;

        /// <summary>
        /// Construtor.
        /// </summary>
        public MRUVProgression()
        {}

        /// <summary>
        /// Indica a velocidade inicial da progressão.
        /// </summary>
        public double InitialSpeed
        {
            get { return mdblInitialSpeed; }
            set 
            {
                // Both setters refuse changes while running, so a running progression keeps one
                // formula from start to end.
                if (this.IsRunning)
                    throw new InvalidOperationException("Não é possivel alterar InitialSpeed enquanto a progressão estiver em andamento");
                mdblInitialSpeed = value; 
            }
        }

        /// <summary>
        /// Indica a aceleração da progressão.
        /// </summary>
        public double Acceleration
        {
            get { return mdblAcceleration; }
            set 
            {
                if (this.IsRunning)
                    throw new InvalidOperationException("Não é possivel alterar Acceleration enquanto a progressão estiver em andamento");
                mdblAcceleration = value; 
            }
        }

        /// <summary>
        /// Obtém o próximo passo da progressão.
        /// </summary>
        /// <returns></returns>
        protected override double GetNextProgression()
        {
            // Time is incremented before use, so the first step uses t = 1. With V0 = 2 and a =
            // 0.5, the steps are 2.5, 3, 3.5. Successive values always differ by exactly a.
            mintCurrentTime++;

            // V = V0 + a * t
            double dblDist = mdblInitialSpeed + (mdblAcceleration * mintCurrentTime);

            return dblDist;
        }

        /// <summary>
        /// Término do efeito de progressão de valor.
        /// </summary>
        protected override void OnValueChanged()
        {
            
        }

        /// <summary>
        /// Inicia a progressão do valor.
        /// </summary>
        public override void Start()
        {
            // Time is reset before base.Start, so any step produced from there counts from t = 1
            // again after a restart.
            mintCurrentTime = 0;
            base.Start();
        }
    }
}

using System;
using System.Threading;

namespace TalnoZa.Progressions
{
    /// <summary>
    /// Classe base de progressão: enquanto estiver em andamento, a cada passo do timer obtém o
    /// próximo valor e dispara ValueChanged. O timer roda fora da thread da interface.
    /// </summary>
    public abstract class ProgressionBase
    {
        /// <summary>
        /// Intervalo entre os passos, em milissegundos.
        /// </summary>
        private const int STEP_INTERVAL = 20;

        private Timer mobjTimer;
        private double mdblValue;
        private bool mblnIsRunning;

        public event EventHandler ValueChanged;

        /// <summary>
        /// Valor atual da progressão.
        /// </summary>
        public double Value
        {
            get { return mdblValue; }
        }

        /// <summary>
        /// Indica se a progressão está em andamento.
        /// </summary>
        public bool IsRunning
        {
            get { return mblnIsRunning; }
        }

        /// <summary>
        /// Obtém o próximo passo da progressão.
        /// </summary>
        protected abstract double GetNextProgression();

        /// <summary>
        /// Chamado a cada novo valor, antes de ValueChanged.
        /// </summary>
        protected virtual void OnValueChanged()
        {
        }

        /// <summary>
        /// Inicia a progressão do valor; o primeiro passo já define Value.
        /// </summary>
        public virtual void Start()
        {
            Stop();
            mblnIsRunning = true;
            Step(null);
            mobjTimer = new Timer(new TimerCallback(Step), null, STEP_INTERVAL, STEP_INTERVAL);
        }

        /// <summary>
        /// Para a progressão; Value guarda o último passo.
        /// </summary>
        public virtual void Stop()
        {
            mblnIsRunning = false;
            if (mobjTimer != null)
            {
                mobjTimer.Dispose();
                mobjTimer = null;
            }
        }

        private void Step(object state)
        {
            if (!mblnIsRunning)
                return;

            mdblValue = GetNextProgression();
            OnValueChanged();

            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }
    }
}

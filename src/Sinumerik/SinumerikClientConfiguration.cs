/*
 * Groups a client's PLC and NCK settings. The internal constructor creates both
 * sub-configurations. The PLC part is fixed for the object's lifetime, while the NCK part can be
 * replaced through its setter. The two internal checks report a part as active only when it is
 * enabled and has at least one feature flag set, so callers can skip a side entirely.
 */
#pragma warning disable CA1034

using System.Diagnostics;

namespace Sinumerik.Advanced
{
    public class SinumerikClientConfiguration
    {
        internal SinumerikClientConfiguration()
        {
            this.m_Logic = new PlcConfiguration();
            this.NumericalController = new NckConfiguration();
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PlcConfiguration m_Logic;

        public PlcConfiguration LogicController
        {
            get
            {
                return this.m_Logic;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckConfiguration m_NC;

        public NckConfiguration NumericalController
        {
            get
            {
                return this.m_NC;
            }

            set
            {
                this.m_NC = value;
            }
        }

        internal bool IsPlcActive()
        {
            PlcConfiguration configuration = this.LogicController;
            PlcFeatures features = configuration.Features;
            // A PLC part that is enabled but has no features (value 0) counts as inactive.
            return configuration.IsEnabled && features != 0;
        }

        internal bool IsNckActive()
        {
            NckConfiguration configuration = this.NumericalController;
            NckFeatures features = configuration.Features;
            // Same rule as IsPlcActive, applied to whatever NCK configuration is currently
            // assigned.
            return configuration.IsEnabled && features != 0;
        }
    }
}

using System;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
    /// <summary>Représente la configuration des fonctionnalités du gestionnaire associé au périphérique.</summary>
    public class NckConfiguration
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        NckFeatures featureValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool enableValue;

        internal NckConfiguration()
        {
            // A new configuration starts with every feature allowed and notifications enabled.
            this.Features = NckFeatures.All;
            this.IsEnabled = true;
        }

        /// <summary>Obtient ou définit les fonctionnalités autorisées.</summary>
        public NckFeatures Features
        {
            get { return this.featureValue; }
            set { this.featureValue = value; }
        }

        /// <summary>Obtient ou définit une valeur qui indique si les notifications doivent être activées ou non par le centre de services.</summary>
        public bool IsEnabled
        {
            get { return this.enableValue; }
            set { this.enableValue = value; }
        }

        /// <summary>Obtient une valeur indiquant si le gestionnaire est abonné aux événements du centre de services.</summary>
        internal bool IsSubscriptionActive()
        {
            // Both conditions must hold: every bit of Subscribe must be set in Features, and
            // IsEnabled must be true. Clearing either one makes this false.
            return ((this.Features & NckFeatures.Subscribe) == NckFeatures.Subscribe && this.IsEnabled);
        }
    }
}

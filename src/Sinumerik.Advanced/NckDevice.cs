using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Collections.ObjectModel;

namespace Sinumerik.Advanced
{
    /// <summary>Représente la classe de base pour les périphériques SINUMERIK NCK.</summary>
    public abstract class NckDevice : INckDevice
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckDeviceConnection connectionValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckDeviceEndpoint endpointValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string nameValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object syncLock;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckTypeCollection typesValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckValueCollection valuesValue;

        /// <summary>Construit une instance de la classe <see cref="NckDevice"/>.</summary>
        protected NckDevice()
        {
            this.syncLock = new object();
            this.typesValue = new NckTypeCollection();
            this.valuesValue = new NckValueCollection();

            NckTrace.VerboseCall<NckDevice>();

            // Charger les variables de base définit par défaut.
            LoadVariables(NskFile.Default);
        }

        /// <summary>Construit une instance de la classe <see cref="NckDevice"/> initialisée avec un point de terminaison.</summary>
        /// <param name="endPoint">Spécifie le point de terminaison de communication vers le périphérique.</param>
        protected NckDevice(NckDeviceEndpoint endPoint) : this()
        {
            Guard.ArgumentNotNull(endPoint, "endPoint");
            endpointValue = endPoint;
            this.endpointValue.AddChangedHandler(this.Device_EndpointChanged);

            NckTrace.VerboseCall<NckDevice>(endPoint);
        }

        /// <summary>Gets or sets the endpoint used to communicate with the device.</summary>
        public NckDeviceEndpoint Endpoint
        {
            get { return this.endpointValue; }
            set
            {
                Guard.ArgumentNotNull(value, "value");
                if (this.endpointValue != value)
                {
                    if (this.endpointValue != null)
                    {
                        this.endpointValue.RemoveChangedHandler(this.Device_EndpointChanged);
                    }
                    this.endpointValue = value;
                    if (this.endpointValue != null)
                    {
                        this.endpointValue.AddChangedHandler(this.Device_EndpointChanged);
                    }
                    this.Device_CheckConnectionBroken();
                }
            }
        }

        /// <summary>Gets or sets a logical name of the device that is used by the device pool to identify the device.</summary>
        public string Name
        {
            get { return this.nameValue; }
            set { this.nameValue = value; }
        }

        /// <summary>Gets the types available for the device.</summary>
        public NckTypeCollection Types
        {
            get { return this.typesValue; }
        }

        /// <summary>Gets the values currently available for the device.</summary>
        public NckValueCollection Values
        {
            get { return this.valuesValue; }
        }

        #region Methods

        /// <summary>Crée une instance de la classe <see cref="NckDeviceConnection"/> prête à être utilisée pour communiquer avec le périphérique.</summary>
        public NckDeviceConnection CreateConnection()
        {
            NckTrace.VerboseCallWithMessage<NckDevice>(StringTable.GetString(-305632730));
            return CreateConnection(true);
        }

        /// <summary>Crée une instance de la classe <see cref="NckDeviceConnection"/> prête à être utilisée pour communiquer avec le périphérique.</summary>
        /// <param name="createNew">Force le périphérique à créer une nouvelle connexion, même si une connexion semble disponible.</param>
        public NckDeviceConnection CreateConnection(bool createNew)
        {
            NckTrace.VerboseCallWithMessage<NckDevice>(StringTable.GetString(-305632730));

            createNew = createNew || (this.connectionValue == null || this.connectionValue.IsDisposed() || (this.connectionValue.State == NckDeviceConnectionState.Faulted));
            if (createNew)
            {
                this.connectionValue = this.CreateConnectionCore();
            }
            return this.connectionValue;
        }

        /// <summary>Charge l'ensemble de variables à partir du fichier .def.</summary>
        /// <param name="file">Fichier <see cref="DefFile"/> à charger.</param>
        /// <exception cref="ArgumentNullException">Argument <paramref name="file"/> is null.</exception>
        public void LoadVariables(DefFile file)
        {
            Guard.ArgumentNotNull(file, "file");
            NckTrace.VerboseCallWithMessage<NckDevice>(StringTable.GetString(-305643451), file.Name);

            foreach (var type in file.CreateTypes())
            {
                if (!this.typesValue.Contains(type.Name) && !this.valuesValue.Contains(type.Name))
                {
                    this.typesValue.Add(type);
                    if (!(type is NckMatrixType))
                        this.valuesValue.Add(type.CreateValue());
                }
            }
        }

        /// <summary>Charge l'ensemble de variables à partir du fichier .nsk.</summary>
        /// <param name="file">Fichier <see cref="NskFile"/> à charger.</param>
        /// <exception cref="ArgumentNullException">Argument <paramref name="file"/> is null.</exception>
        public void LoadVariables(NskFile file)
        {
            Guard.ArgumentNotNull(file, "file");
            NckTrace.VerboseCallWithMessage<NckDevice>(StringTable.GetString(-305643451), file.Name);

            foreach (var link in file.Links)
            {
                if ((link.Token != null) && (link.ProtocolHandler == 200))
                {
                    var builder = link.CreateValue();
                    if (builder != null)
                    {
                        var t = builder.Type;
                        if (!this.typesValue.Contains(t.Name) && !this.valuesValue.Contains(builder.Name))
                        {
                            this.typesValue.Add(builder.Type);
                            this.valuesValue.Add(builder);
                        }
                    }
                }
            }
        }

        /// <summary>Charge l'ensemble de variables à partir du fichier .def ou .nsk.</summary>
        /// <param name="filePath">Chemin de fichier ou autre source à partir de laquelle <see cref="DefFile.Load"/> ou <see cref="NskFile.Load"/> charge les données de fichier.</param>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="filePath"/> est null ou vide.</exception>
        /// <exception cref="FormatException">Erreur de format.</exception>
        public void LoadVariables(string filePath)
        {
            Guard.ArgumentNonEmpty(filePath, "filePath");
            NckTrace.VerboseCallWithMessage<NckDevice>(StringTable.GetString(-305643451), filePath);

            var ext = System.IO.Path.GetExtension(filePath).TrimStart('.');
            if (ext.EqualsIgnoreCase("nsk"))
            {
                this.LoadVariables(NskFile.Load(filePath));
                return;
            }

            if (ext.EqualsIgnoreCase("def"))
            {
                this.LoadVariables(DefFile.Load(filePath));
                return;
            }

            throw new FormatException(ExceptionResources.NotValideFileFormat);
        }

        /// <summary>Retourne une chaîne qui représente l'objet actuel.</summary>
        /// <returns>Chaîne qui représente l'objet actuel.</returns>
        public override string ToString()
        {
            string name = this.Name;
            string type = this.GetType().Name;

            if (this.endpointValue == null)
            {
                if (String.IsNullOrEmpty(name))
                {
                    return type;
                }
                return String.Format("{0} ({1})", name, type);
            }
            else
            {
                if (String.IsNullOrEmpty(name))
                {
                    return String.Format("{0} ({1})", type, this.endpointValue);
                }
                return String.Format("{0} ({1}, {2})", name, type, this.endpointValue);
            }
        }
        #endregion

        #region Events

        private void Device_CheckConnectionBroken()
        {
            lock (this.syncLock)
            {
                if ((this.connectionValue != null) && (this.connectionValue.State != NckDeviceConnectionState.Connecting) && (this.connectionValue.State != NckDeviceConnectionState.Closed))
                {
                    this.connectionValue = null;
                }
            }
        }

        private void Device_EndpointChanged(object sender, EventArgs e)
        {
            this.Device_CheckConnectionBroken();
        }
        #endregion

        #region Abstract members

        /// <summary>Lors de la substitution dans une classe dérivée, crée une instance de <see cref="NckDeviceConnection"/> que le périphérique utilise pour communiquer avec le centre de services.</summary>
        protected abstract NckDeviceConnection CreateConnectionCore();

        #endregion
    }

    /// <summary>Contient une collection de périphériques SINUMERIK NCK.</summary>
    public class NckDeviceCollection : Collection<INckDevice>
    {
        /// <summary>Construit une instance de la classe <see cref="NckDeviceCollection"/>.</summary>
        public NckDeviceCollection()
        {
        }
    }
}

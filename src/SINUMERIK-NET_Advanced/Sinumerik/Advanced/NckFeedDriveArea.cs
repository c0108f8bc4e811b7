using System.Collections.Generic;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
	/// <summary>
	/// Represents the area of the NCK that is accessed to read/write data of the feed
	/// drives.
	/// </summary>
	public class NckFeedDriveArea : NckArea
	{
        #region Fields (1) 

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule state;

        #endregion Fields 

        #region Constructors (1) 

        internal NckFeedDriveArea() : base(0x05, "FeedDrive", 'V', "Feed drive data") {
            this.state = new NckModule(this, NckModuleType.StateData, "State");
        }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
		/// Gets the endianness.
		/// </summary>
		/// <value>
		/// The <see cref="NckTypeEndianness" /> value.
		/// </value>
		public override NckTypeEndianness Endianess
		{
			get { return NckTypeEndianness.BigEndian; }
		}

        /// <summary>
        /// Gets the state data module.
        /// </summary>
        public NckModule State
        {
            get { return this.state; }
        }
        #endregion Properties 

        #region Methods (1) 

        /// <summary>
		/// Returns an enumerator that iterates through the modules in the area.
		/// </summary>
		/// <returns>
		/// An enumerable object.
		/// </returns>
		public override IEnumerable<NckModule> Modules()
		{
            yield return this.State;
        }

        #endregion Methods 
    }
}

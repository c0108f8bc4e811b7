using System.Collections.Generic;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
	/// <summary>
	/// Represents the area of the NCK that is accessed to read/write data of the main
	/// drive.
	/// </summary>
	public class NckMainDriveArea : NckArea
	{
        #region Fields (1) 

        /// <summary>
        /// Hidden from debugger views; State exposes the same instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckModule state;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Area identifier, names and sign character go to the base; the names come from the string
        /// table.
        /// </summary>
        internal NckMainDriveArea() : base(0x04, StringTable.GetString(-305644305), 'H', StringTable.GetString(-305644290)) {
            // The module is created once per area, so State and Modules always hand out the same
            // instance.
            this.state = new NckModule(this, NckModuleType.StateData, StringTable.GetString(-305642159));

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
			// Big endian for this area, whereas the NckInt32 type factories default to little
			// endian.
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
            // State data is the only module this area enumerates.
            yield return this.State;
        }

        #endregion Methods 
    }
}

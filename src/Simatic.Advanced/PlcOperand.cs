using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;
using System.Security.Permissions;


namespace Simatic.Advanced
{
    /// <summary>
    /// Represents an operand area of the PLC.
    /// </summary>
    [Serializable]
    public class PlcOperand : PlcIdentity, IEquatable<PlcOperand>, IComparable<PlcOperand>
    {
        /// <summary>
        /// The maximum operand number.
        /// </summary>
        public const int MaxNumber = 65535;

        /// <summary>
        /// The minimum operand number.
        /// </summary>
        public const int MinNumber = 0;

        #region Static Variables

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static readonly PlcOperandRegex regexEiC = new PlcOperandRegex(PlcOperandStandard.IEC);
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static readonly PlcOperandRegex regexSimatic = new PlcOperandRegex(PlcOperandStandard.Siemens);

        #endregion


        #region Static Fields

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static PlcCounterOperand _counter;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static Dictionary<int, PlcDataBlockOperand> _dataBlockCache = new Dictionary<int, PlcDataBlockOperand>();

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static PlcFlagOperand _flag;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static PlcInputOperand _input;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static PlcOutputOperand _output;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static PlcPeripheryInputOperand _peripheryInput;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static PlcPeripheryOutputOperand _peripheryOutput;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static PlcTimerOperand _timer;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static object _syncRoot = new object();

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static Dictionary<int, PlcUserDefinedTypeOperand> _userDefinedTypeCache = new Dictionary<int, PlcUserDefinedTypeOperand>();

        #endregion


        #region Static Properties

        /// <summary>
        /// Gets the values from the C counter area
        /// </summary>
        public static PlcCounterOperand Counter
        {
            get
            {
                lock (_syncRoot)
                {
                    if (_counter == null)
                    {
                        _counter = new PlcCounterOperand();
                    }
                }

                return _counter;
            }
        }

        /// <summary>
        /// Gets the values from the flag area
        /// </summary>
        public static PlcFlagOperand Flag
        {
            get
            {
                lock (_syncRoot)
                {
                    if (_flag == null)
                    {
                        _flag = new PlcFlagOperand();
                    }
                }

                return _flag;
            }
        }

        /// <summary>
        /// Gets the values from the input area
        /// </summary>
        public static PlcInputOperand Input
        {
            get
            {
                lock (_syncRoot)
                {
                    if (_input == null)
                    {
                        _input = new PlcInputOperand();
                    }
                }

                return _input;
            }
        }

        /// <summary>
        /// Gets the values from the output area
        /// </summary>
        public static PlcOutputOperand Output
        {
            get
            {
                lock (_syncRoot)
                {
                    if (_output == null)
                    {
                        _output = new PlcOutputOperand();
                    }
                }

                return _output;
            }
        }

        /// <summary>
        /// Gets the values from the periphery input area
        /// </summary>
        public static PlcPeripheryInputOperand PeripheryInput
        {
            get
            {
                lock (_syncRoot)
                {
                    if (_peripheryInput == null)
                    {
                        _peripheryInput = new PlcPeripheryInputOperand();
                    }
                }

                return _peripheryInput;
            }
        }

        /// <summary>
        /// Gets the values from the periphery output area
        /// </summary>
        public static PlcPeripheryOutputOperand PeripheryOutput
        {
            get
            {
                lock (_syncRoot)
                {
                    if (_peripheryOutput == null)
                    {
                        _peripheryOutput = new PlcPeripheryOutputOperand();
                    }
                }

                return _peripheryOutput;
            }
        }

        /// <summary>
        /// Gets the values from the T timer area
        /// </summary>
        public static PlcTimerOperand Timer
        {
            get
            {
                lock (_syncRoot)
                {
                    if (_timer == null)
                    {
                        _timer = new PlcTimerOperand();
                    }
                }

                return _timer;
            }
        }

        #endregion


        #region Static Operators

        /// <summary>
        /// Implements the operator &lt;.
        /// </summary>
        /// <param name="left">The left value.</param>
        /// <param name="right">The right value.</param>
        /// <returns>The result of operator &lt;.</returns>
        [DebuggerStepThrough]
        public static bool operator <(PlcOperand left, PlcOperand right)
        {
            ArgumentGuard.NotNull(left, "left", false);
            return (left.CompareTo(right) < 0);
        }

        /// <summary>
        /// Implements the operator &lt;=.
        /// </summary>
        /// <param name="left">The left value.</param>
        /// <param name="right">The right value.</param>
        /// <returns>The result of operator &lt;=.</returns>
        [DebuggerStepThrough]
        public static bool operator <=(PlcOperand left, PlcOperand right)
        {
            ArgumentGuard.NotNull(left, "left", false);
            return (left.CompareTo(right) <= 0);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The left value.</param>
        /// <param name="right">The right value.</param>
        /// <returns>The result of operator !=.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(PlcOperand left, PlcOperand right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Implements operator ==.
        /// </summary>
        /// <param name="left">The left value.</param>
        /// <param name="right">The right value.</param>
        /// <returns>The result of operator ==.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(PlcOperand left, PlcOperand right)
        {
            if ((object)left == null)
            {
                return ((object)right == null);
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Implements the operator &gt;.
        /// </summary>
        /// <param name="left">The left value.</param>
        /// <param name="right">The right value.</param>
        /// <returns>The result of operator &gt;.</returns>
        [DebuggerStepThrough]
        public static bool operator >(PlcOperand left, PlcOperand right)
        {
            return (right < left);
        }

        /// <summary>
        /// Implements the operator &gt;=.
        /// </summary>
        /// <param name="left">The left value.</param>
        /// <param name="right">The right value</param>
        /// <returns>The result of operator &gt;=.</returns>
        [DebuggerStepThrough]
        public static bool operator >=(PlcOperand left, PlcOperand right)
        {
            return (right <= left);
        }

        /// <summary>
        /// Performs an implicit conversion from System.String to PlcOperand.
        /// </summary>
        /// <param name="value">A string representation of the operand.</param>
        /// <returns>The parsed operand.</returns>
        [DebuggerStepThrough]
        public static implicit operator PlcOperand(string value)
        {
            return PlcOperand.Parse(value);
        }

        #endregion


        #region Static Methods

        /// <summary>
        /// Retrieves all known operands.
        /// </summary>
        /// <returns>
        /// The list of addresses.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static IEnumerable<PlcOperand> All()
        {
            yield return PlcOperand.Input;
            yield return PlcOperand.PeripheryInput;
            yield return PlcOperand.Output;
            yield return PlcOperand.PeripheryOutput;
            yield return PlcOperand.Flag;
            PlcDataBlockOperand[] dataBlocks;
            lock (_syncRoot)
            {
                dataBlocks = PlcOperand._dataBlockCache.Values.ToArray();
            }
            foreach (var operand in dataBlocks)
            {
                yield return operand;
            }
            PlcUserDefinedTypeOperand[] userDefinedTypes;
            lock (_syncRoot)
            {
                userDefinedTypes = PlcOperand._userDefinedTypeCache.Values.ToArray();
            }
            foreach (var operand in userDefinedTypes)
            {
                yield return operand;
            }
            yield return PlcOperand.Counter;
            yield return PlcOperand.Timer;
            yield break;
        }

        /// <summary>
        /// Gets the operand for the specified data block.
        /// </summary>
        /// <param name="number">The data block number.</param>
        /// <returns>A data block operand.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static PlcDataBlockOperand DataBlock(int number)
        {
            lock (_syncRoot)
            {
                if (_dataBlockCache.ContainsKey(number))
                {
                    return _dataBlockCache[number];
                }

                var identity = new PlcDataBlockOperand(number);
                _dataBlockCache.Add(number, identity);
                return identity;
            }
        }

        /// <summary>
        /// Retrieves the supported raw types by operand.
        /// </summary>
        /// <param name="type">The operand type.</param>
        /// <returns>The list of supported types.</returns>
        public static PlcRawType[] GetSupportedRawTypes(PlcOperandType type)
        {
            if (type == PlcOperandType.UserDefinedType)
            {
                return new PlcRawType[] { };
            }
            if (type == PlcOperandType.Counter || type == PlcOperandType.Timer)
            {
                return (from rawType in Enum.GetValues(typeof(PlcRawType)).Cast<PlcRawType>()
                        where rawType != PlcRawType.Byte
                        select rawType).ToArray();
            }
            return (from rawType in Enum.GetValues(typeof(PlcRawType)).Cast<PlcRawType>()
                    select rawType).ToArray();
        }

        /// <summary>
        /// Determines if the operand is supported by raw type.
        /// </summary>
        /// <param name="type">The operand type.</param>
        /// <param name="rawType">The raw type to check support.</param>
        /// <returns>
        /// True if the operand is supported by raw type; false if the operand is not supported.
        /// </returns>
        public static bool IsSupported(PlcOperandType type, PlcRawType rawType)
        {
            if (type == PlcOperandType.UserDefinedType)
            {
                return false;
            }
            return (rawType != PlcRawType.Byte ||
                (type != PlcOperandType.Counter && type != PlcOperandType.Timer));
        }

        /// <summary>
        /// Gets the specified operand.
        /// </summary>
        /// <param name="type">The operand type.</param>
        /// <returns>The cached operand instance.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static PlcOperand Of(PlcOperandType type)
        {
            if (type == PlcOperandType.DataBlock)
            {
                throw new ArgumentException("Specific data block instances should be accessed with PlcOperand.DataBlock().");
            }
            if (type == PlcOperandType.Counter) return PlcOperand.Counter;
            if (type == PlcOperandType.Flag) return PlcOperand.Flag;
            if (type == PlcOperandType.Input) return PlcOperand.Input;
            if (type == PlcOperandType.Output) return PlcOperand.Output;
            if (type == PlcOperandType.PeripheryInput) return PlcOperand.PeripheryInput;
            if (type == PlcOperandType.PeripheryOutput) return PlcOperand.PeripheryOutput;
            if (type == PlcOperandType.Timer) return PlcOperand.Timer;

            throw new ArgumentException();
        }

        /// <summary>
        /// Parses the specified address.
        /// </summary>
        /// <param name="value">The address to parse.</param>
        /// <returns>The parsed operand.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static PlcOperand Parse(string value)
        {
            PlcOperand result = null;
            GroupCollection groups = null;
            PlcOperandStandard standard = PlcOperandStandard.Siemens;

            if (PlcOperand.regexEiC.IsMatch(value))
            {
                groups = PlcOperand.regexEiC.Match(value).Groups;
                standard = PlcOperandStandard.IEC;
            }
            else if (PlcOperand.regexSimatic.IsMatch(value))
            {
                groups = PlcOperand.regexSimatic.Match(value).Groups;
                standard = PlcOperandStandard.Siemens;
            }

            if (groups != null)
            {
                result = PlcOperand.Parse(groups, standard);
            }

            if (result == null)
            {
                throw new FormatException("The pseudo address is in incorrect format.");
            }

            result = (PlcOperand)result.MemberwiseClone();
            result.OriginalString = value;
            result.Standard = standard;
            return result;
        }

        /// <summary>
        /// Attempts to parse the address and place it in the operand the result.
        /// </summary>
        /// <param name="value">The address to parse.</param>
        /// <param name="operand">The parsed reference.</param>
        /// <returns>The result of the operation.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static bool TryParse(string value, out PlcOperand operand)
        {
            operand = null;
            bool success = true;
            GroupCollection groups = null;
            PlcOperandStandard standard = PlcOperandStandard.Siemens;

            if (PlcOperand.regexEiC.IsMatch(value))
            {
                groups = regexEiC.Match(value).Groups;
                standard = PlcOperandStandard.IEC;
            }
            else if (regexSimatic.IsMatch(value))
            {
                groups = regexSimatic.Match(value).Groups;
                standard = PlcOperandStandard.Siemens;
            }
            else
            {
                success = false;
            }

            if (groups != null)
            {
                operand = PlcOperand.Parse(groups, standard);

                if (operand != null)
                {
                    operand = (PlcOperand)operand.MemberwiseClone();
                    operand.OriginalString = value;
                    operand.Standard = standard;
                }
            }

            return (success && operand != null);
        }

        /// <summary>
        /// Gets the operand for the specified user defined type.
        /// </summary>
        /// <param name="number">The user defined type number.</param>
        /// <returns>A user defined type operand.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static PlcUserDefinedTypeOperand UserDefinedType(int number)
        {
            lock (_syncRoot)
            {
                if (_userDefinedTypeCache.ContainsKey(number))
                {
                    return _userDefinedTypeCache[number];
                }

                var identity = new PlcUserDefinedTypeOperand(number);
                _userDefinedTypeCache.Add(number, identity);
                return identity;
            }
        }

        #endregion


        #region Methods

        [DebuggerStepThrough]
        protected PlcOperand(PlcOperandType type)
        {
            if (type == PlcOperandType.DataBlock)
            {
                throw new ArgumentException(
                    "Data block operands are not supported, ");
            }

            this.Type = type;
            this.Number = -1;
            return;

        }

        [DebuggerStepThrough]
        protected PlcOperand(PlcOperandType type, int number)
        {
            switch (type)
            {
                case PlcOperandType.DataBlock:
                case PlcOperandType.UserDefinedType:
                    ArgumentGuard.InRange<int>(
                        number,
                        "number",
                        PlcOperand.MinNumber,
                        PlcOperand.MaxNumber);
                    this.Type = type;
                    this.Number = number;
                    return;

                default:
                    throw new ArgumentException(
                        "Only data block operands and user defined type operands are supported.");
            }
        }

        [DebuggerStepThrough]
        private PlcOperand()
        {
            this.OriginalString = string.Empty;
            return;
        }

        #endregion


        #region Protected Methods

        /// <summary>
        /// Initializes a new instance of the PlcOperand class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The stream context.</param>
        [DebuggerStepThrough]
        protected PlcOperand(SerializationInfo info, StreamingContext context)
        {
            ArgumentGuard.NotNull(info, "info", false);
            this.Type = (PlcOperandType)(info.GetInt32("e:Type"));
            this.Number = info.GetInt32("e:Number");
            return;
        }

        #endregion


        #region Private Static Methods

        [DebuggerStepThrough]
        static PlcOperand Parse(GroupCollection groups, PlcOperandStandard standard)
        {
            string typeValue = groups[PlcOperandRegex.OffsetPattern].Value;
            if (string.IsNullOrEmpty(typeValue))
            {
                typeValue = groups[PlcOperandRegex.BasePattern].Value;
            }

            PlcOperandType type = PlcOperandTypes.GetType(typeValue, standard);
            string numberValue = groups[PlcOperandRegex.IndexPattern].Value;
            int number = -1;

            if (!string.IsNullOrEmpty(numberValue))
            {
                number = Int32.Parse(numberValue);
            }

            if (number > PlcOperand.MaxNumber)
            {
                return null;
            }

            if (type == PlcOperandType.DataBlock)
            {
                if (number < 0)
                {
                    return null;
                }

                return PlcOperand.DataBlock(number);
            }
            if (type == PlcOperandType.UserDefinedType)
            {
                if (number < 0)
                {
                    return null;
                }

                return PlcOperand.UserDefinedType(number);
            }

            return PlcOperand.Of(type);
        }

        #endregion


        #region Interface Properties

        /// <summary>
        /// Gets the number of the operand if it is a data block or user defined type operand.
        /// </summary>
        public int Number { get; private set; }

        /// <summary>
        /// Gets the string value this operand was parsed from.
        /// </summary>
        public string OriginalString { get; private set; }

        /// <summary>
        /// Gets the standard indicating the syntax used when parsing the operand.
        /// </summary>
        public PlcOperandStandard Standard { get; private set; }

        /// <summary>
        /// Gets the type of the operand.
        /// </summary>
        public PlcOperandType Type { get; private set; }

        #endregion


        #region Interface Methods

        /// <summary>
        /// Compares this instance to a specified object and returns an indication of their relative values.
        /// </summary>
        /// <param name="other">An object to compare, or null.</param>
        /// <returns>
        /// A signed number indicating the relative values of this instance and value.
        /// </returns>
        public override int CompareTo(object other)
        {
            return CompareTo(other as PlcOperand);
        }

        /// <summary>
        /// Compares this instance to a specified operand and returns an indication of their relative values.
        /// </summary>
        /// <param name="other">An operand to compare, or null.</param>
        /// <returns>
        /// A signed number indicating the relative values of this instance and value.
        /// </returns>
        public int CompareTo(PlcOperand other)
        {
            if (other == null)
            {
                return 1;
            }

            if (this.Type != other.Type)
            {
                return (this.Type > other.Type) ? 1 : -1;
            }

            if (this.Number != other.Number)
            {
                return (this.Number > other.Number) ? 1 : -1;
            }

            return 0;
        }

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="other">An object to compare to this instance.</param>
        /// <returns>
        /// True if other is a PlcOperand that has the same value as this instance; otherwise, false.
        /// </returns>
        public override bool Equals(object other)
        {
            return Equals(other as PlcOperand);
        }

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="other">An operand to compare to this instance.</param>
        /// <returns>
        /// True if other is a PlcOperand that has the same value as this instance; otherwise, false.
        /// </returns>
        public bool Equals(PlcOperand other)
        {
            return (CompareTo(other) == 0);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// The value to use when identifying objects.
        /// </returns>
        public override int GetHashCode()
        {
            return this.ToString(PlcOperandStandard.IEC).GetHashCode();
        }

        /// <summary>
        /// Populates a SerializationInfo with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The SerializationInfo to populate with data. </param>
        /// <param name="context">The destination for this serialization.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            ArgumentGuard.NotNull(info, "info", false);
            info.AddValue("e:Type", (int)this.Type);
            info.AddValue("e:Number", this.Number);
        }

        /// <summary>
        /// Returns the string representing the Siemens syntax.
        /// </summary>
        /// <returns>The address symbol.</returns>
        public override string ToString()
        {
            return this.ToString(PlcOperandStandard.Siemens);
        }

        /// <summary>
        /// Returns a string representing the specified syntax standard.
        /// </summary>
        /// <param name="standard">The standard to represent in the string.</param>
        /// <returns>The operand representation.</returns>
        public string ToString(PlcOperandStandard standard)
        {
            string typeValue = PlcOperandTypes.GetString(this.Type, standard);

            if (this.Number == -1)
            {
                return typeValue;
            }
            return string.Format("{0}{1}", typeValue, this.Number);
        }

        #endregion
    }
}

/*
 * Holds one shared instance of each of the eight area types and finds them by identifier, sign or
 * name. The instances are created once when the class initializes, and each property always
 * returns the same object. All and the three Area lookups visit the areas in one fixed order: Nck,
 * Bag, Channel, Axis, MainDrive, FeedDrive, Tool, Plc. Each lookup returns the first area that
 * matches, or null when none does, so when two areas share a key value the earlier one wins.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
    public static class NckAreas
    {
        /// <summary>
        /// Created once during type initialization. Because the fields are readonly, each keeps the
        /// same instance for the life of the process.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private static readonly NckNckArea nck = new NckNckArea();

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private static readonly NckBagArea bag = new NckBagArea();

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private static readonly NckChannelArea channel = new NckChannelArea();

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private static readonly NckAxisArea axis = new NckAxisArea();

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private static readonly NckMainDriveArea mainDrive = new NckMainDriveArea();

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private static readonly NckFeedDriveArea feedDrive = new NckFeedDriveArea();

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private static readonly NckToolArea tool = new NckToolArea();

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private static readonly NckPlcArea plc = new NckPlcArea();

        /// <summary>
        /// Returns the stored instance directly, so repeated calls give the same object and
        /// reference comparisons hold.
        /// </summary>
        public static NckNckArea Nck => NckAreas.nck;

        public static NckBagArea Bag => NckAreas.bag;

        public static NckChannelArea Channel => NckAreas.channel;

        public static NckAxisArea Axis => NckAreas.axis;

        public static NckMainDriveArea MainDrive => NckAreas.mainDrive;

        public static NckFeedDriveArea FeedDrive => NckAreas.feedDrive;

        public static NckToolArea Tool => NckAreas.tool;

        public static NckPlcArea Plc => NckAreas.plc;

        /// <summary>
        /// Yields lazily in the same fixed order the lookups below use, and each enumeration
        /// produces the same eight instances.
        /// </summary>
        public static IEnumerable<NckArea> All ()
        {
            yield return Nck;
            yield return Bag;
            yield return Channel;
            yield return Axis;
            yield return MainDrive;
            yield return FeedDrive;
            yield return Tool;
            yield return Plc;
            yield break;
        }

        /// <summary>
        /// Checks identifiers in the fixed order and returns the first area whose byte matches.
        /// Since NckArea equality uses only the identifier, the result equals any area built with
        /// that byte. Example: a byte that matches no area falls through all eight tests and
        /// returns null.
        /// </summary>
        public static NckArea Area(byte identifier)
        {
            NckArea result;
            // Each nesting level tests one area, and the else branches map a match to its area.
            if (Nck.Identifier != identifier)
            {
                if (Bag.Identifier != identifier)
                {
                    if (Channel.Identifier != identifier)
                    {
                        if (Axis.Identifier != identifier)
                        {
                            if (MainDrive.Identifier != identifier)
                            {
                                if (FeedDrive.Identifier != identifier)
                                {
                                    if (Tool.Identifier != identifier)
                                    {
                                        if (Plc.Identifier != identifier)
                                        {
                                            // None of the eight identifiers matched.
                                            result = null;
                                        }
                                        else
                                        {
                                            result = Plc;
                                        }
                                    }
                                    else
                                    {
                                        result = Tool;
                                    }
                                }
                                else
                                {
                                    result = FeedDrive;
                                }
                            }
                            else
                            {
                                result = MainDrive;
                            }
                        }
                        else
                        {
                            result = Axis;
                        }
                    }
                    else
                    {
                        result = Channel;
                    }
                }
                else
                {
                    result = Bag;
                }
            }
            else
            {
                result = Nck;
            }

            return result;
        }

        /// <summary>
        /// Runs the same cascade keyed by the sign character. Signs are compared with exact char
        /// equality, so letter case matters here.
        /// </summary>
        public static NckArea Area(char sign)
        {
            NckArea result;
            if (Nck.Sign != sign)
            {
                if (Bag.Sign != sign)
                {
                    if (Channel.Sign != sign)
                    {
                        if (Axis.Sign != sign)
                        {
                            if (MainDrive.Sign != sign)
                            {
                                if (FeedDrive.Sign != sign)
                                {
                                    if (Tool.Sign != sign)
                                    {
                                        // Plc is tested last, so it is returned only when no
                                        // earlier area has this sign.
                                        if (Plc.Sign != sign)
                                        {
                                            result = null;
                                        }
                                        else
                                        {
                                            result = Plc;
                                        }
                                    }
                                    else
                                    {
                                        result = Tool;
                                    }
                                }
                                else
                                {
                                    result = FeedDrive;
                                }
                            }
                            else
                            {
                                result = MainDrive;
                            }
                        }
                        else
                        {
                            result = Axis;
                        }
                    }
                    else
                    {
                        result = Channel;
                    }
                }
                else
                {
                    result = Bag;
                }
            }
            else
            {
                result = Nck;
            }

            return result;
        }

        /// <summary>
        /// Resolves a name through MatchesName, which accepts either the full name or the short
        /// name and ignores case. Example: a value equal to an area's short name in different
        /// letter case still returns that area.
        /// </summary>
        public static NckArea Area(string name)
        {
            NckArea result;
            // Nck is tested first, so a name it shares with a later area resolves to Nck.
            if (Nck.MatchesName (name))
            {
                result = Nck;
            }
            else
            {
                if (Bag.MatchesName (name))
                {
                    result = Bag;
                }
                else
                {
                    if (Channel.MatchesName (name))
                    {
                        result = Channel;
                    }
                    else
                    {
                        if (Axis.MatchesName (name))
                        {
                            result = Axis;
                        }
                        else
                        {
                            if (MainDrive.MatchesName (name))
                            {
                                result = MainDrive;
                            }
                            else
                            {
                                if (FeedDrive.MatchesName (name))
                                {
                                    result = FeedDrive;
                                }
                                else
                                {
                                    if (Tool.MatchesName (name))
                                    {
                                        result = Tool;
                                    }
                                    else
                                    {
                                        // Plc is the last candidate and is reached only when the
                                        // seven earlier areas all rejected the name.
                                        bool flag8 = Plc.MatchesName (name);
                                        if (flag8)
                                        {
                                            result = Plc;
                                        }
                                        else
                                        {
                                            // No area's name or short name matched.
                                            result = null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}

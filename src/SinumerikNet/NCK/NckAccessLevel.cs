namespace Sinumerik.Advanced
{
    /// <summary>Specifies the protection level needed to access NC data (APR/APW in definition files).</summary>
    public enum NckAccessLevel
    {
        /// <summary>Siemens (level 0).</summary>
        System = 0,
        /// <summary>Machine manufacturer (level 1).</summary>
        Manufacturer = 1,
        /// <summary>Service (level 2).</summary>
        Service = 2,
        /// <summary>End user (level 3).</summary>
        User = 3,
        /// <summary>Key switch position 3 (level 4).</summary>
        KeySwitch3 = 4,
        /// <summary>Key switch position 2 (level 5).</summary>
        KeySwitch2 = 5,
        /// <summary>Key switch position 1 (level 6).</summary>
        KeySwitch1 = 6,
        /// <summary>Key switch position 0 (level 7).</summary>
        KeySwitch0 = 7,
    }
}

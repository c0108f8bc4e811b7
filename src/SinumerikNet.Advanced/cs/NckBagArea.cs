/*
 * Defines area number 1 with key 'B' holding a single module, created in the constructor and
 * yielded alone by Modules.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
    /// <summary>加工状态。</summary>
    public class NckBagArea : NckArea
    {
        internal NckBagArea() : base(1, "Bag", 'B', "加工状态")
        {
            // The one module reuses the area's description and is bound to this area.
            state = new NckModule(this, (NckModuleType)(byte)'\x007F', "加工状态");
        }

        /// <summary>获取加工状态区域。</summary>
        public NckModule State => state;

        /// <summary>返回一个循环访问集合的枚举器。</summary>
        /// <returns>可用于循环访问集合的枚举数。</returns>
        public override IEnumerable<NckModule> Modules()
        {
            yield return State;
        }

        #region 定义

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly NckModule state;

        #endregion
    }
}

/*
 * Abstract array type whose subclasses must create entities; its internal constructor keeps
 * derivation inside this assembly.
 */
namespace Sinumerik.Advanced
{
    public abstract class NckArrayType : NckType
    {
        public override abstract INckEntity CreateEntity();

        internal NckArrayType(NckTypeInfo info) : base(info) { }
    }
}

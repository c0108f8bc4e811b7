/*
 * Records a write outcome, which carries only the entity and its status.
 */
namespace Sinumerik.Advanced;

public class NckEntityWriteResult : NckEntityResult
{
    public NckEntityWriteResult(INckEntity entity, NckStatus status)
        : base(entity, status)
    {
    }
}

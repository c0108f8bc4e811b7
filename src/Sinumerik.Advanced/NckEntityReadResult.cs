/*
 * Pairs an entity and its status with the data a read produced; the data is stored as given,
 * without any check.
 */
namespace Sinumerik.Advanced;

public class NckEntityReadResult : NckEntityResult
{
    private readonly object data;

    public object Data => data;

    public NckEntityReadResult(INckEntity entity, NckStatus status, object data)
        : base(entity, status)
    {
        this.data = data;
    }
}

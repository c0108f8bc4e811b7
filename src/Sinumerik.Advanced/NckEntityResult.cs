/*
 * Base for the per-entity outcome of a read or write: the constructor rejects a null entity or
 * status through Guard, and both stay fixed afterwards.
 */
namespace Sinumerik.Advanced;

public abstract class NckEntityResult
{
    private readonly INckEntity entity;

    private readonly NckStatus status;

    public INckEntity Entity => entity;

    public NckStatus Status => status;

    protected NckEntityResult(INckEntity entity, NckStatus status)
    {
        Guard.NotNull(entity, StringTable.GetString(-305633372), false);
        Guard.NotNull(status, StringTable.GetString(-305633353), false);
        this.entity = entity;
        this.status = status;
    }
}

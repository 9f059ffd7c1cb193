/// <summary>
/// Pooled items put themselves back to their unused state.
/// </summary>
public interface IResetable
{
    void Reset();
}

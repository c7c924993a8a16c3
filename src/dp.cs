/// <summary>
/// 値 v と、その番号 i の組。
/// </summary>
public struct dp<T1, T2>
{
    public T1 v;
    public T2 i;

    public dp(T1 v, T2 i)
    {
        this.v = v;
        this.i = i;
    }
}

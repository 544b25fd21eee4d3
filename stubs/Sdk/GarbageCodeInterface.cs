// Stand-in for the publisher's filler-code package (not on this machine): Next() has nothing to run.
public class GarbageCodeInterface : SingletonBase<GarbageCodeInterface>
{
    public void Next()
    {
    }
}

// Stand-in for the analytics service's client: it only records that it was shut down.
using System;

public class TalkingDataFacade
{
    public static readonly TalkingDataFacade Inst = new TalkingDataFacade();
    public bool Running = true;

    public void Uninit()
    {
        Running = false;
        Console.WriteLine("[TalkingData] uninit");
    }
}

/*
 * Checks the static messenger, which passes a broadcast under an event name to every listener
 * added there, with its typed arguments, until each is removed. A second listener type under a
 * name already in use is refused. Each test removes what it added, so later broadcasts under that
 * name find nothing.
 */
using System;
using Xunit;

// The game's messaging (Messenger.cs, Messenger.2.cs over MessengerInternal), which every menu and the fight use.
public class MessengerTests
{
    [Fact]
    public void ABroadcastReachesEveryListenerWithItsArguments()
    {
        int sum = 0;
        Callback<int> a = n => sum += n;
        Callback<int> b = n => sum += 10 * n;
        Messenger<int>.AddListener("test.reach", a);
        Messenger<int>.AddListener("test.reach", b);
        Messenger<int>.Broadcast("test.reach", 2);
        Messenger<int>.RemoveListener("test.reach", a);
        Messenger<int>.Broadcast("test.reach", 1);
        Messenger<int>.RemoveListener("test.reach", b);
        Messenger<int>.Broadcast("test.reach", 100);
        // Worked sum: broadcasting 2 gives 2 from a and 20 from b. With a removed, 1 gives 10 from
        // b. With both gone, 100 adds nothing, so the total is 32.
        Assert.Equal(2 + 20 + 10, sum);
    }

    [Fact]
    public void AListenerOfAnotherSignatureIsRefused()
    {
        Callback<string> s = x => { };
        Messenger<string>.AddListener("test.signature", s);
        // The name already holds a string listener, so adding an int one must throw. Any exception
        // type passes.
        Assert.ThrowsAny<Exception>(() => Messenger<int>.AddListener("test.signature", n => { }));
        Messenger<string>.RemoveListener("test.signature", s);
    }

    [Fact]
    public void TheSevenArgumentDamageEventCarriesAllItsValues()
    {
        string got = null;
        // Joining all seven arguments with bars checks both their order and their values. The null
        // transform is written as True.
        Callback<float, float, string, UnityEngine.Transform, int, string, Camps> h = (d, m, who, target, w, alias, camp) => got = d + "|" + m + "|" + who + "|" + (target == null) + "|" + w + "|" + alias + "|" + camp;
        Messenger<float, float, string, UnityEngine.Transform, int, string, Camps>.AddListener("test.damage", h);
        Messenger<float, float, string, UnityEngine.Transform, int, string, Camps>.Broadcast("test.damage", 5f, 2f, "p1", null, 1, "Ace", Camps.Red);
        Messenger<float, float, string, UnityEngine.Transform, int, string, Camps>.RemoveListener("test.damage", h);
        Assert.Equal("5|2|p1|True|1|Ace|Red", got);
    }
}

/*
 * Tests AdsHelper end to end against Program's web app, which starts once per class on a free
 * loopback port and is reached by pointing WebRequest.DefaultWebProxy at it. The helper reports
 * results through events, so each test subscribes, makes the call and awaits a
 * TaskCompletionSource that the handler completes. The constructor resets the proxy and
 * MessageBox.LastText before every test, because both are static and one test points the proxy at
 * a port where nothing listens.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Ads;
using Microsoft.AspNetCore.Builder;
using Xunit;

// Drives AdsHelper as App builds it, through stubs/Server reached as the HTTP proxy. The proxy is
// global, so these tests run one after another in this class.
public class AdsHelperTests : IClassFixture<AdsHelperTests.Server>
{
    public class Server : IDisposable
    {
        public readonly WebApplication App;
        public readonly string Url;

        public Server()
        {
            Url = "http://127.0.0.1:" + FreePort();
            App = Program.Build(new[] { "--urls", Url });
            // Blocking until the server is listening keeps the first test from racing its startup.
            App.StartAsync().GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            App.StopAsync().GetAwaiter().GetResult();
        }
    }

    static int FreePort()
    {
        // Port 0 asks the OS for any free port, and the listener is stopped so that the server or
        // a test can use the number.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public AdsHelperTests(Server server)
    {
        // xUnit builds a new instance for each test, so this runs before every test.
        WebRequest.DefaultWebProxy = new WebProxy(server.Url);
        System.Windows.MessageBox.LastText = null;
    }

    static AdsHelper NewHelper()
    {
        return new AdsHelper("YOUR_APP_ID", "YOUR_CHANNEL_KEY", "YOUR_SOFT_ID", "1", "YOUR_KEY_VALUE");
    }

    static Task<T> Wait<T>(TaskCompletionSource<T> done)
    {
        // WaitAsync fails with a TimeoutException after 20 seconds, so an event that never fires
        // fails the test instead of hanging it.
        return done.Task.WaitAsync(TimeSpan.FromSeconds(20));
    }

    static Task<AdsModels> GetAds(AdsHelper ads, int pos, int p)
    {
        TaskCompletionSource<AdsModels> done = new TaskCompletionSource<AdsModels>();
        // TrySetResult is used because a reused helper keeps its earlier handlers. When the paging
        // test calls GetAds again, the old handler fires on a finished source, and TrySetResult
        // returns false there instead of throwing.
        ads.OnGetAdsRequest += m => done.TrySetResult(m);
        ads.GetAds(pos, p, 1);
        return Wait(done);
    }

    static Task<AdsModel> GetDetail(string appid)
    {
        AdsHelper ads = NewHelper();
        TaskCompletionSource<AdsModel> done = new TaskCompletionSource<AdsModel>();
        ads.OnGetAdDetailRequest += m => done.TrySetResult(m);
        ads.GetDetail(appid);
        return Wait(done);
    }

    [Fact]
    public async Task AdsInitRaisesOnInitRequest()
    {
        AdsHelper ads = NewHelper();
        TaskCompletionSource<bool> done = new TaskCompletionSource<bool>();
        ads.OnInitRequest += () => done.TrySetResult(true);
        ads.AdsInit();
        Assert.True(await Wait(done));
    }

    [Fact]
    public async Task GetAdsPagesThroughTheApps()
    {
        AdsHelper ads = NewHelper();
        // With a page size of 2 and five sample apps, page 1 holds 1001 and 1002 and has a next
        // page because 1*2 < 5. Page 3 skips (3-1)*2 = 4 apps, so it holds only 1005 and has no
        // next page because 3*2 ≥ 5.
        ads.pagesize = 2;

        AdsModels first = await GetAds(ads, 0, 1);
        Assert.Equal(new[] { "1001", "1002" }, first.list.Select(a => a.appid));
        Assert.Equal("1", first.isnextpage);
        Assert.Equal(1, first.p);
        AdsModel weather = first.list[0];
        Assert.Equal("天气通", weather.title);
        Assert.Equal(4, weather.scores);
        Assert.Equal("12800", weather.downcount);
        Assert.Equal("1", weather.isad);
        // The server builds icon links from the request's Host, so the expected host is the one
        // the client asked for, not the proxy's.
        Assert.Equal("http://203.0.113.10/img/icon_1001.png", weather.imgUrl);
        Assert.Equal("http://adserver.example/cpic/downstat.aspx?flatid=2&appid=1001", weather.url);

        AdsModels last = await GetAds(ads, 0, 3);
        Assert.Equal(new[] { "1005" }, last.list.Select(a => a.appid));
        Assert.Equal("0", last.isnextpage);
        Assert.Equal(3, last.p);
    }

    [Fact]
    public async Task GetDetailReadsTheAppAndChoosesItsLink()
    {
        // 1001 is expected to yield a plain id string as its url, while 1002 yields a downstat
        // link, so the link the helper chooses depends on the app's data.
        AdsModel marketplace = await GetDetail("1001");
        Assert.Equal("天气通", marketplace.title);
        Assert.Equal(4, marketplace.scores);
        Assert.Equal("2.4", marketplace.size);
        Assert.Equal("实时天气预报<br>支持多个城市<br>动态磁贴", marketplace.text);
        Assert.Equal("3f2504e0-4f89-41d3-9a0c-0305e82c3301", marketplace.url);
        // The server emits one screenshot per step of Enumerable.Range(1, shots), so three URLs
        // means the app's shots attribute is 3.
        Assert.Equal(new[] { "http://content.example/img/shot_1001_1.png", "http://content.example/img/shot_1001_2.png", "http://content.example/img/shot_1001_3.png" }, marketplace.screen);

        AdsModel xap = await GetDetail("1002");
        Assert.Equal("http://adserver.example/cpic/downstat.aspx?appid=1002", xap.url);

        // For an unknown appid the server answers with result 0. The helper is expected to raise
        // null and show no message.
        Assert.Null(await GetDetail("9999"));
        Assert.Null(System.Windows.MessageBox.LastText);
    }

    [Fact]
    public async Task GetAdsOnANetworkErrorRaisesAnEmptyModel()
    {
        // Nothing listens on a freshly freed port, so every request through this proxy fails.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + FreePort());

        // The tests expect a failed request to raise a model with a null list in both positions,
        // but to show the message only for position 0.
        AdsModels quiet = await GetAds(NewHelper(), 1, 1);
        Assert.Null(quiet.list);
        Assert.Null(System.Windows.MessageBox.LastText);

        AdsModels shown = await GetAds(NewHelper(), 0, 1);
        Assert.Null(shown.list);
        Assert.Equal("网络无法连接，请重试！", System.Windows.MessageBox.LastText);
    }
}

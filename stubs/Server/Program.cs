// Stand-in for the two servers the app calls, which can't be had: a small working replacement
// of the SMS service (/csymptom/sms/...) over the sample messages in data/sms.xml, and a plain
// stand-in for the ad service (/cpic/...) over the sample apps in data/apps.xml. It answers by
// path, whatever host a request names, so the phone and the tests reach it as an HTTP proxy.
using System.Xml.Linq;

public class Program
{
    const int SmsPageSize = 10;

    public static void Main(string[] args)
    {
        Build(args).Run();
    }

    public static WebApplication Build(string[] args)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        WebApplication app = builder.Build();

        string data = Path.Combine(AppContext.BaseDirectory, "data");
        XElement sms = XElement.Load(Path.Combine(data, "sms.xml"));
        XElement apps = XElement.Load(Path.Combine(data, "apps.xml"));
        byte[] blank = File.ReadAllBytes(Path.Combine(data, "blank.png"));

        #region SMS service
        app.MapGet("/csymptom/sms/types.aspx", (HttpRequest req) =>
        {
            XElement big = sms.Elements("big").FirstOrDefault(b => (string)b.Attribute("id") == req.Query["bigtype"]);
            if (big == null)
                return Xml(Result("0"));
            return Xml(Result("1"), big.Elements("type").Select(t =>
                new XElement("type", new XElement("typeid", (string)t.Attribute("id")), new XElement("title", (string)t.Attribute("title")))));
        });

        app.MapGet("/csymptom/sms/content.aspx", (HttpRequest req) =>
        {
            string typeid = req.Query["typeid"];
            IEnumerable<XElement> messages;
            if (typeid == "0")
                messages = sms.Descendants("m").Where(m => (string)m.Attribute("hot") == "1");
            else
            {
                XElement type = sms.Descendants("type").FirstOrDefault(t => (string)t.Attribute("id") == typeid);
                if (type == null)
                    return Xml(Result("0"));
                messages = type.Elements("m");
            }
            return SmsPage(messages.Select(m => m.Value).ToList(), Page(req));
        });

        app.MapGet("/csymptom/sms/search.aspx", (HttpRequest req) =>
        {
            string keyword = req.Query["keyword"].ToString();
            return SmsPage(sms.Descendants("m").Select(m => m.Value).Where(t => t.Contains(keyword)).ToList(), Page(req));
        });
        #endregion

        #region ad service
        app.MapGet("/cpic/init.aspx", () => Xml(new XElement("display", "1")));

        app.MapGet("/cpic/adlist.aspx", (HttpRequest req) =>
        {
            int p = Page(req);
            int pagesize = int.TryParse(req.Query["pagesize"], out int n) && n > 0 ? n : 20;
            List<XElement> all = apps.Elements("app").ToList();
            string host = req.Host.ToString();
            return Xml(Result("1"),
                all.Skip((p - 1) * pagesize).Take(pagesize).Select(a => new XElement("adinfo",
                    new XAttribute("appid", (string)a.Attribute("appid")),
                    new XAttribute("downcount", (string)a.Attribute("downcount")),
                    new XAttribute("score", (string)a.Attribute("score")),
                    new XElement("icon", Icon(host, a)),
                    new XElement("title", (string)a.Attribute("title")),
                    new XElement("isad", (string)a.Attribute("isad")))),
                new XElement("page", new XAttribute("isnextpage", p * pagesize < all.Count ? "1" : "0"), new XAttribute("p", p)));
        });

        app.MapGet("/cpic/content.aspx", (HttpRequest req) =>
        {
            XElement a = FindApp(req);
            if (a == null)
                return Xml(Result("0"));
            string host = req.Host.ToString();
            return Xml(Result("1"),
                new XElement("content",
                    new XElement("icon", Icon(host, a)),
                    new XElement("title", (string)a.Attribute("title")),
                    new XElement("score", (string)a.Attribute("score")),
                    new XElement("remark", (string)a.Attribute("remark")),
                    new XElement("filesize", (string)a.Attribute("filesize")),
                    new XElement("downurl", (string)a.Attribute("downurl"))),
                Enumerable.Range(1, (int)a.Attribute("shots")).Select(i =>
                    new XElement("imgfile", new XElement("imgurl", $"http://{host}/img/shot_{(string)a.Attribute("appid")}_{i}.png"))));
        });

        app.MapGet("/cpic/useradvise.aspx", (HttpRequest req) =>
        {
            string content = req.Query["content"].ToString();
            if (content.Length == 0)
                return Xml(Result("0"));
            Console.WriteLine("useradvise: " + content);
            return Xml(Result("1"));
        });

        app.MapGet("/cpic/downstat.aspx", (HttpRequest req) =>
        {
            XElement a = FindApp(req);
            return a == null ? Results.NotFound() : Results.Redirect((string)a.Attribute("downurl"));
        });

        XElement FindApp(HttpRequest req)
        {
            return apps.Elements("app").FirstOrDefault(a => (string)a.Attribute("appid") == req.Query["appid"]);
        }
        #endregion

        app.MapGet("/img/{name}.png", () => Results.Bytes(blank, "image/png"));

        return app;
    }

    static IResult SmsPage(List<string> texts, int p)
    {
        return Xml(Result("1"),
            texts.Skip((p - 1) * SmsPageSize).Take(SmsPageSize).Select(t => new XElement("content", t)),
            new XElement("page",
                new XAttribute("isnextpage", p * SmsPageSize < texts.Count ? "1" : "0"),
                new XAttribute("p", p),
                new XAttribute("total", texts.Count)));
    }

    static int Page(HttpRequest req)
    {
        return int.TryParse(req.Query["p"], out int p) && p > 0 ? p : 1;
    }

    static string Icon(string host, XElement a)
    {
        return $"http://{host}/img/icon_{(string)a.Attribute("appid")}.png";
    }

    static XElement Result(string result)
    {
        return new XElement("resultinfo", new XAttribute("result", result));
    }

    static IResult Xml(params object[] children)
    {
        return Results.Content(new XElement("root", children).ToString(), "text/xml; charset=utf-8");
    }
}

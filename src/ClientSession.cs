/// <summary>
/// The download session. There is no CDN or host rewrite here, so URLs are used as given.
/// </summary>
public class ClientSession : Singleton<ClientSession>
{
    public string FinalUrl(string url)
    {
        return url;
    }
}

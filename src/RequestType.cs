/// <summary>
/// The HTTP method of a request to the product's web service.
/// </summary>
public enum RequestType
{
    Get = 0,
    Post = 1,
}

/// <summary>
/// The fighters; each is the Store's name without its spaces.
/// </summary>
public enum Characters
{
    BaseGoku, SsjGoku, SsjgGoku, SsjbGoku, Trunks, SsjTrunks, Gohan, SsjGohan,
    Bardock, SsjBardock, SsjVegeta, SsjbVegeta, SsjGogeta, Ssj4Gogeta
}

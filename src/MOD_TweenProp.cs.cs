/// <summary>
/// Plain data holder with a single public float field, zoomN.
/// </summary>
public class TweenProp {
    public float zoomN;
}

/// <summary>
/// Plain data for a narrative entry with a type, an image id, a weight called probability, a title
/// and an introduction.
/// </summary>
public class GenericNarrativeData 
{
    public string type;
    public string imageId;
    public int probability;
    public string title;
    public string introduction;
}

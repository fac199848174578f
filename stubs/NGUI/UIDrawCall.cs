// Stands in for the NGUI kit: UIDrawCall, a batch of widgets drawn at one render queue.
public class UIDrawCall
{
	public int renderQueue;
}

/// <summary>
/// One stat kept as a fixed base plus a running total of adjustments; current is their sum.
/// </summary>
public class AttributeItem
{
	public static byte[] _byteXor = new byte[] { 0x5B, 0xC3, 0x1E, 0x87 };

	public float baseValue;
	public float adjustValue;

	public float current
	{
		get { return baseValue + adjustValue; }
	}

	public AttributeItem(float value = 0f)
	{
		baseValue = value;
	}

	public void Adjust(float value)
	{
		adjustValue += value;
	}
}

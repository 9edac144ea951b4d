// where the line of item cells made by GuiBagItemTools starts: from the parent's point to the right, downwards, or centred on it
public enum BagItemStartingPoint
{
    right,
    down,
    center
}

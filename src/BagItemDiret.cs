// direction in which GuiBagItemTools lines item cells up
public enum BagItemDiret
{
    horizontal,
    vertical
}

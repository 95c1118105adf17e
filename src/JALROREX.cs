public class JALROREX : HJ
{
}

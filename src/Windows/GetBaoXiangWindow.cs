public class GetBaoXiangWindow : Window
{
}

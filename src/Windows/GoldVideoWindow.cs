public class GoldVideoWindow : Window
{
}

public class GoldBoxWindow : Window
{
}

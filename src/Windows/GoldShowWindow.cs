public class GoldShowWindow : Window
{
}

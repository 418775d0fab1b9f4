public class RankListWindow : Window
{
}

public class OpenRoomModelWindow : Window
{
}

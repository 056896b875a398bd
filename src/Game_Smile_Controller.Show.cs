public partial class Game_Smile_Controller
{
    public void Show_smile(bool happy) { }
}

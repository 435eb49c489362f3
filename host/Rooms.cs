public static partial class Scenes
{
    static void BuildRoom(bool mainRoom)
    {
    }
}

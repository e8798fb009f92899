// Stands in for the game's own Thrift-generated message ids, which are not in src: no message is defined, so the class is empty.
namespace NetFramework.Auto
{
    public static class MessageTypeConstants
    {
    }
}

// Stand-in for the Suprema terminals' server (SupremaServer).
namespace SupremaServer
{
    public class SupremaServer
    {
    }
}

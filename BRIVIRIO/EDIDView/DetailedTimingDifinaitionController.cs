/*
 * An empty class with only a parameterless constructor; it holds no state.
 */
using System.Windows.Forms;

namespace BRIVIRIO.EDIDView
{
    public class DetailedTimingDifinaitionController
    {
        public DetailedTimingDifinaitionController()
        {

        }
    }
}

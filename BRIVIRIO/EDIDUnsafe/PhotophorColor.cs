/*
 * Holds one X/Y coordinate pair and checks that both values lie between 0 and 0.9990234375
 * inclusive, the upper bound being 1023/1024; Photophor combines four of these pairs.
 */
using System.Collections.Generic;

namespace BRIVIRIO.EDIDUnsafe
{
    public class PhotophorColor : IValidatableValid
    {
        public double X { get; private set; }

        public double Y { get; private set; }
        public PhotophorColor(double x,double y)
        {
            this.X = x;
            this.Y = y;
        }
        /// <summary>
        /// Returns a new (0, 0) pair on each access, and that pair passes validation.
        /// </summary>
        public static PhotophorColor Empty { get { return new (0,0); } }
        public bool ValidateValid()
        {
            if (!ValidateX()) return false;
            if (!ValidateY()) return false;
            return true;
        }
        /// <summary>
        /// Unlike ValidateValid, this checks both coordinates and lists every one that fails, so an
        /// empty result means the pair is valid.
        /// </summary>
        public IEnumerable<string> IllegalProperties()
        {
            List<string> illegalProperties = new();
            if (!this.ValidateX()) illegalProperties.Add(nameof(X));
            if (!this.ValidateY()) illegalProperties.Add(nameof(Y));
            return illegalProperties;
        }
        private bool ValidateX()
        {
            if (this.X <0) return false;
            if (0.9990234375 < this.X) return false;
            return true;
        }
        private bool ValidateY()
        {
            if(this.Y< 0) return false;
            if (0.9990234375 < this.Y) return false;
            return true;
        }
    }
}

/*
 * Describes one tank model: a read-only id, campaign and price, plus six settable int arrays for
 * gun, turret and hull values and their prices. TankController uses id for penetration and cash,
 * and LevelController reads index 0 of hull, turret and gun as max HP, rate of fire and damage.
 */
namespace AssemblyCSharp
{
    public class TankInfo
    {
        private int             _id;
        private int             _campaighn;
        private int             _price;
        private int[]           _gunPrice;
        private int[]           _turretPrice;
        private int[]           _hullPrice;
        private int[]           _gun;
        private int[]           _turret;
        private int[]           _hull;

        /// <summary>
        /// Only the three read-only values are set here; the arrays stay null until assigned.
        /// </summary>
        public TankInfo(int id, int campaighn, int price)
        {
            _id = id;
            _campaighn = campaighn;
            _price = price;
        }

        public int id
        {
            get { return this._id; }
        }

        public int campaighn
        {
            get { return this._campaighn;  }
        }

        public int price
        {
            get { return this._price;  }
        }

        public int[] gunPrice
        {
            get { return _gunPrice; }
            set { _gunPrice = value; }
        }
        public int[] turretPrice
        {
            get { return _turretPrice; }
            set { _turretPrice = value; }
        }
        public int[] hullPrice
        {
            get { return _hullPrice; }
            set { _hullPrice = value; }
        }
        public int[] gun
        {
            get { return _gun; }
            set { _gun = value; }
        }
        public int[] turret
        {
            get { return _turret; }
            set { _turret = value; }
        }
        public int[] hull
        {
            get { return _hull; }
            set { _hull = value; }
        }
    }
}

/*
 * Models one building as an ordered list of floors holding apartments, and maps between an
 * apartment and its flat index counted across all floors. Floors and apartments get a
 * back-reference to their owner when added, and a default label made of a translated word plus a
 * running number.
 */
using System;
using System.Linq;
using System.Xml;
using Pelledor.CSharpCommon;
namespace DigitalIntercomLib
{
    public class Building : FrontDoorContainer<Floor>
    {
        public Building()
        {

        }

        public int IndexInCompound
        {
            get
            {
                // Offsets the building's position in the compound by the guard count: with 2
                // guards, the first building gives 2.
                return Root.IndexOf(this) + Root.Guards.Count;
            }
        }
        public int ApartmentsCount
        {
            get
            {
                int apartmentsCount = 0;
                for (int f = 0; f < Count; f++)
                    apartmentsCount += this[f].Count;
                return apartmentsCount;
            }
        }
        public void addFloor(Floor floor)
        {
            base.Add(floor);
            if (floor.Label == null)
                floor.Label = Singleton<LanguageManager>.Instance["Floor"] + Count;
            floor.Building = this;
        }

        public Apartment AddNewApartment(Floor floor)
        {
            Apartment apartment = new Apartment();
            // The number is the building-wide total before this apartment is added, plus one: with
            // 3 apartments already on any floors, the label ends in 4.
            apartment.Label = Singleton<LanguageManager>.Instance["Apartment"] + (ApartmentsCount + 1);
            floor.Add(apartment);
            apartment.Floor = floor;
            return apartment;
        }

   
        public Apartment ApartmentAtIndex(int index)
        {
            if (index < 0)
                return null;
            for (int i = 0; i < Count; i++)
            {
                // The index runs floor by floor. With floors of 2 and 3 apartments, index 3 passes
                // the first floor (3-2=1) and returns item 1 of the second floor.
                if (index < this[i].Count)
                    return this[i][index];
                index -= this[i].Count;
            }
            return null;
        }

        public int IndexOfApartment(Apartment apartmnet)
        {
            int acc = 0, idx;
            for (int i = 0; i < Count; i++)
            {
                idx = this[i].IndexOf(apartmnet);
                if (idx == -1)
                    acc += this[i].Count;
                else
                    return idx + acc;
            }
            return -1;
        }
        #region Xml Serialization
        
        public override void ReadFromXMLNode(XmlNode node)
        {
            base.ReadFromXMLNode(node);
            // Relinks each loaded floor to this building, as addFloor does for floors added in
            // code.
            foreach (Floor f in this)
                f.Building = this;
        }

        #endregion

    }


    

}

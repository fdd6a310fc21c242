/*
 * Turns boards found on the network into typed unit objects. The constructor subscribes foundBoard
 * to the collection from Singleton<BoardsCollection>. foundBoard maps each board's type string to
 * a unit class and raises UnitFound with the new unit. The search methods only forward to that
 * collection.
 */
using System;
using System.Runtime.CompilerServices;
using Pelledor.BoardsManager;
using Pelledor.CSharpCommon;


namespace DigitalIntercomLib.Units
{
    public class DigitalIntercomUnitsFactory : IDisposable
    {
        BoardsCollection boards;
        UnitFoundDelegate unitFoundHandler;

        public DigitalIntercomUnitsFactory()
        {
            boards = Singleton<BoardsCollection>.Instance;
            boards.BoardFound += foundBoard;
        }

	
	    public void foundBoard(RemotableIPBoard board)
	    {		
		    // An unknown type string leaves unit null and raises nothing. A unit is also dropped
		    // when UnitFound has no subscribers.
		    string type=board.Type;
            DigitalIntercomUnit unit = null;
		    switch (type)
		    {
			    case "AU":
				    unit=new ApartmentUnit(board);
				    break;		
                case "MC":
                    unit=new MasterChorus(board);
                    break;
			    case "FDU":
				    unit=new FrontDoorUnit(board);
				    break;		
                case "CU":
                    unit=new CameraUnit(board);
                    break;
                case "REU":
                    unit=new RelayUnit(board);
                    break;
                case "PU":
                    unit=new PhoneUnit(board);
                    break;
                case "HFU":
                    unit=new HandFreeUnit(board);
                    break;
                case "GU":
                    unit=new GuardUnit(board);
                    break;
		    }
		
		    if(unit != null)
                if (unitFoundHandler != null) unitFoundHandler(unit);		
	    }



	    public event UnitFoundDelegate UnitFound 
	    { 
		    // The synchronized accessors serialize subscription changes on this instance.
		    [MethodImpl(MethodImplOptions.Synchronized)]
		    add { unitFoundHandler +=value; }
		    [MethodImpl(MethodImplOptions.Synchronized)]
		    remove { unitFoundHandler -= value; }
	    }


        public void SearchByMac(IProgress progress,string mac)
        {
            boards.SearchByMac(progress, mac);
        }

        public void SearchByType(IProgress progress, string type)
        {
            boards.SearchByType(progress, type);
        }

        public void SearchAUs(IProgress progress)
        {
            // Searches for the four types that foundBoard builds as ApartmentUnit or its
            // subclasses.
            boards.SearchByTypes(progress, new[] { "AU", "MC", "PU", "HFU" });
        }
        public void Search(IProgress progress)
        {
            boards.Search(progress);
        }

        public void StopSearch()
        {
            boards.StopSearch();
        }

        public void Dispose()
        {
            // The collection disposed is the one obtained from Singleton<BoardsCollection>.
            boards.Dispose();
        }
    }
}

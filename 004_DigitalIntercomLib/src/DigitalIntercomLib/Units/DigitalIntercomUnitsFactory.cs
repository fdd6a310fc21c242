using System;
using System.Runtime.CompilerServices;
using Pelledor.BoardsManager;
using Pelledor.CSharpCommon;


namespace DigitalIntercomLib.Units
{
    /// <summary>
    /// Turns boards found on the network into typed units and raises UnitFound for each one.
    /// </summary>
    public class DigitalIntercomUnitsFactory : IDisposable
    {
        BoardsCollection boards;
        UnitFoundDelegate unitFoundHandler;

        public DigitalIntercomUnitsFactory()
        {
            // This is a shared single BoardsCollection. Dispose disposes it for every user, not
            // only this factory.
            boards = Singleton<BoardsCollection>.Instance;
            boards.BoardFound += foundBoard;
        }

	
	    /// <summary>
	    /// Boards whose type is not listed here are ignored without any notice.
	    /// </summary>
	    public void foundBoard(RemotableIPBoard board)
	    {		
		    string type=board.Type;
            DigitalIntercomUnit duk = null;
		    switch (type)
		    {
			    case "AU":
				    duk=new ApartmentUnit(board);
				    break;		
                case "MC":
                    duk=new MasterChorus(board);
                    break;
			    case "FDU":
				    duk=new FrontDoorUnit(board);
				    break;		
                case "CU":
                    duk=new CameraUnit(board);
                    break;
                case "REU":
                    duk=new RelayUnit(board);
                    break;
                case "PU":
                    duk=new PhoneUnit(board);
                    break;
                case "HFU":
                    duk=new HandFreeUnit(board);
                    break;
                case "GU":
                    duk=new GuardUnit(board);
                    break;
		    }
		
		    // The handler field is read without the lock that the accessors take.
		    if(duk != null)
                if (unitFoundHandler != null) unitFoundHandler(duk);		
	    }



	    public event UnitFoundDelegate UnitFound 
	    { 
		    // Adding and removing handlers is serialized on this instance.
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
            // Searches only for apartment-side types: AU, MC, PU and HFU.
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
            boards.Dispose();
        }
    }
}

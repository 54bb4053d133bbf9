/// <summary>
/// Ring page counter whose moves always step exactly one page, ignoring num.
/// </summary>
public class CircularPhysicalPageManager : CircularPageManager
{	
	public CircularPhysicalPageManager(int totalPage) : base(totalPage)
	{
	}

	public override bool MoveForward(int num = 1)
	{
		bool is_success = false;
		if (totalPageNum >= 2)
		{
			oldPage = currentPage;
			
			int step = 1;
			
			currentPage = currentPage + step;
			if (currentPage >= totalPageNum)
			{
				currentPage = currentPage - totalPageNum;
			}
			is_success = true;
		}
		return is_success;
	}
	
	
	public override bool MoveBack(int num = 1)
	{
		bool is_success = false;
		if (totalPageNum >= 2)
		{
			oldPage = currentPage;
			
			int step = 1;
			
			currentPage = currentPage - step;
			if (currentPage < 0)
			{
				currentPage = currentPage + totalPageNum;
			}
			is_success = true;
		}
		return is_success;
	}

	
	public override void SetCurrentPage(int pageNo)
	{
		// Steps one page toward pageNo rather than jumping to it. With two or more pages, a lower
		// pageNo moves back and any other value moves forward, e.g. page 2 of 4 with pageNo 2 goes
		// to 3.
		if (totalPageNum <= 1) {
		} else if (pageNo < currentPage) {
			MoveBack();
		} else {
			MoveForward();
		}
	}
}

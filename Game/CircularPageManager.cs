/*
 * Keeps a current and a previous page index within a ring of totalPageNum pages, using
 * INVALID_PAGE (-1) when there is no page.
 */
using Debug = cpp.Debug;
public class CircularPageManager {
	public const int INVALID_PAGE = -1;
	public int currentPage;
	public int oldPage;
	public int totalPageNum;
	
	public CircularPageManager(int totalPage) {
		Debug.AssertMsg(totalPage >= 0, "totalPage is Error.");
		totalPageNum = totalPage;
		ResetPageManager();
	}
	
	public virtual void ResetPageManager() {
		if (totalPageNum >= 1) {
			currentPage = 0;
		} else {
			currentPage = INVALID_PAGE;
		}
		oldPage = INVALID_PAGE;
	}
	
	public virtual bool MoveForward(int num = 1) {
		bool is_success = false;
		if (totalPageNum >= 2) {
			oldPage = currentPage;
			
			// Fewer than two pages changes nothing and returns false. Otherwise the move wraps
			// around: with 5 pages, page 3 and num 7, step is 2, and 3+2=5 wraps to 0.
			int step = num % totalPageNum;
			
			currentPage = currentPage + step;
			if (currentPage >= totalPageNum) {
				currentPage = currentPage - totalPageNum;
			}
			is_success = true;
		}
		return is_success;
	}

	
	public virtual bool MoveBack(int num = 1) {
		bool is_success = false;
		if (totalPageNum >= 2) {
			oldPage = currentPage;
			
			// Wraps below zero, e.g. 5 pages, page 1, num 3: 1-3=-2 becomes 3.
			int step = num % totalPageNum;
			
			currentPage = currentPage - step;
			if (currentPage < 0) {
				currentPage = currentPage + totalPageNum;
			}
			is_success = true;
		}
		return is_success;
	}

	
	public virtual void SetCurrentPage(int pageNo) {
		oldPage = currentPage;
		currentPage = pageNo;
	}
	
	public virtual void InitCurrentPage(int current, int old) {
		oldPage = old;
		currentPage = current;
	}

	public virtual void AddPage(int num = 1) {
		// The current page is left as it is, so after adding pages to an empty manager it stays at
		// -1 until ResetPageManager runs.
		totalPageNum = totalPageNum + num;
	}
	
	public virtual void RemovePage(int num = 1) {
		totalPageNum = totalPageNum - num;
		Debug.AssertMsg(totalPageNum >= 0, "totalPageNum is minus.");
		// Clamps to the new last page and records the former index. For example, at page 3 of 4,
		// removing 2 gives page 1 with old 3; removing all pages gives -1.
		if (currentPage >= totalPageNum) {
			InitCurrentPage(totalPageNum - 1, currentPage);
		}
	}
}

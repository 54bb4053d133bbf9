/// <summary>
/// Generic contract, limited to class types, with one Memcpy method that takes a source of the same
/// type.
/// </summary>
public interface IMemcpy<T> where T : class
{
	void Memcpy(T src);
}

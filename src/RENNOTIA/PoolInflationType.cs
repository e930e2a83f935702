namespace RENNOTIA
{
	// Options for increasing the size of the pool when it runs out of space
	public enum PoolInflationType
	{
		// Pool will be increased one at a time as needed
		INCREMENT,

		// Pool will be doubled in size when space runs out
		DOUBLE
	}
}

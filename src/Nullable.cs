using System;

public class Nullable //Class library to compare the instance with null
{
	public static implicit operator bool(Nullable o)//This method convert the instance to a bool type
	{
		// This is a reference comparison, because the class defines no == operator, so a null
		// instance converts to false.
		return ! (o == null);
	}
}

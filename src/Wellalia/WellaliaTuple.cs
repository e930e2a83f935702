// --------------------------------------------------
// <summary>
// 	Provides Tuples as a way to move around
// 	potentially numerous parameters in arrays.
// 	
// 	Typical creation: 
//		var myTuple = new WellaliaTuple<string, string, int, bool>( "string1", "string2", int1, true );  
// 	or: 
// 	    var myTuple = WellaliaTuple.Create( "string1", "string2", int1, true );  
// 	
// 	To create an error tuple.
//		public enum ErrorKind {
//	    	Operation,
//	    	Crash,
//	    	InvalidSyntax
//	    };
//	    
//	    var myTuple = WellaliaTuple.Create( ErrorKind.Operation, "The error" );
//	    
//	To unpack: 
//		string name;
//		bool isActive;
//		
//		myTuple.Unpack( out name, out isActive );
//		or:
//		myTuple.Unpack( ( strVal, boolVal) => {
//			someString = strVal;
//			someBool = boolVal;
//		 });
//
//	Things you can do:
//		To access values: Item1, Item2, Item3, Item4
// </summary>
// --------------------------------------------------
using System;

#if UNITY_EDITOR || UNITY_IPHONE || UNITY_ANDROID || UNITY_PS4 || UNITY_SWITCH || UNITY_XBOXONE || UNITY_STANDALONE || UNITY_WII || UNITY_WEBGL || UNITY_FACEBOOK || UNITY_WSA
using UnityEngine;
#endif

namespace Wellalia {
    
    //Shortcuts for creating Tuples.
    public static class WellaliaTuple {
    
    	public static WellaliaTuple<T1, T2> Create<T1, T2>( T1 item1, T2 second ) { return new WellaliaTuple<T1, T2>( item1, second );  }
    	public static WellaliaTuple<T1, T2, T3> Create<T1, T2, T3>( T1 item1, T2 second, T3 third ) { return new WellaliaTuple<T1, T2, T3>( item1, second, third ); }
    	public static WellaliaTuple<T1, T2, T3, T4> Create<T1, T2, T3, T4>( T1 item1, T2 second, T3 third, T4 fourth ) { return new WellaliaTuple<T1, T2, T3, T4>( item1, second, third, fourth ); }

    	public static void Unpack<T1, T2>( this WellaliaTuple<T1, T2> tuple, out T1 ref1, out T2 ref2 ){
    		ref1 = tuple.Item1;
    		ref2 = tuple.Item2;
    	}

    	public static void Unpack<T1, T2, T3>( this WellaliaTuple<T1, T2, T3> tuple, out T1 ref1, out T2 ref2, out T3 ref3 ){
    		ref1 = tuple.Item1;
    		ref2 = tuple.Item2;
    		ref3 = tuple.Item3;
    	}

    	public static void Unpack<T1, T2, T3, T4>( this WellaliaTuple<T1, T2, T3, T4> tuple, out T1 ref1, out T2 ref2, out T3 ref3, out T4 ref4 ){
    		ref1 = tuple.Item1;
    		ref2 = tuple.Item2;
    		ref3 = tuple.Item3;
    		ref4 = tuple.Item4;
    	}
    }
    
    //2 Arguments
    public sealed class WellaliaTuple<T1, T2> {
		private readonly T1 item1;
		private readonly T2 item2;

    	public WellaliaTuple( T1 item1, T2 item2 ){
			this.item1	= item1;
			this.item2 	= item2;
    	}

		// Public accessors. Note: No setters!
		public T1 Item1 { get { return item1; } }
		public T2 Item2 { get { return item2; } }

	    public override string ToString() { 
			return string.Format( "WellaliaTuple({0}, {1})", Item1, Item2 ); 
	    }

	    public override int GetHashCode() {
       		int hash = 17;
        	hash = hash * 23 + ((item1 == null) ? 0 : item1.GetHashCode());
        	hash = hash * 23 + ((item2 == null) ? 0 : item2.GetHashCode());
        	return hash;
	    }

	    public override bool Equals(object o) {
	        if (o is WellaliaTuple<T1, T2>) {
	            return this == (WellaliaTuple<T1, T2>)o;
	        }
	        return false;
	    }

	    public bool Equals( WellaliaTuple<T1, T2> other ) {
	        return this == other;
	    }

	    public static bool operator==( WellaliaTuple<T1, T2> a, WellaliaTuple<T1, T2> b ) {
	        if (System.Object.ReferenceEquals( a, null )) {
	            return System.Object.ReferenceEquals( b, null );
	        }
	        if (System.Object.ReferenceEquals( b, null )) {
	            return false;
	        }
	        if (a.item1 == null && b.item1 != null) {
	            return false;
	        }
	        if (a.item2 == null && b.item2 != null) {
	            return false;
	        }
	        return System.Object.Equals(a.item1, b.item1) 
	            && System.Object.Equals(a.item2, b.item2);
	    }

	    public static bool operator!=( WellaliaTuple<T1, T2> a, WellaliaTuple<T1, T2> b ) { return !(a == b); }

		public void Unpack( System.Action<T1, T2> unpackerDelegate ){
			unpackerDelegate( Item1, Item2 );
		}

    }//^^^ Wellalia Tuple

    
    //3 Arguments
    public sealed class WellaliaTuple<T1, T2, T3> {
		private readonly T1 item1;
		private readonly T2 item2;
		private readonly T3 item3;

    	public WellaliaTuple( T1 item1, T2 item2, T3 item3 ){
			this.item1	= item1;
			this.item2 	= item2;
			this.item3 	= item3;
    	}

		// Public accessors. Note: No setters!
		public T1 Item1 { get { return item1; } }
		public T2 Item2 { get { return item2; } }
		public T3 Item3 { get { return item3; } }

	    public override int GetHashCode() {
       		int hash = 17;
        	hash = hash * 23 + ((item1 == null) ? 0 : item1.GetHashCode());
        	hash = hash * 23 + ((item2 == null) ? 0 : item2.GetHashCode());
        	hash = hash * 23 + ((item3 == null) ? 0 : item3.GetHashCode());
        	return hash;
	    }

	    public override bool Equals(object o) {
	        if (o is WellaliaTuple<T1, T2, T3>) {
	            return this == (WellaliaTuple<T1, T2, T3>)o;
	        }
	        return false;
	    }

	    
	    public static bool operator==( WellaliaTuple<T1, T2, T3> a, WellaliaTuple<T1, T2, T3> b ) {
	        if (System.Object.ReferenceEquals( a, null )) {
	            return System.Object.ReferenceEquals( b, null );
	        }
	        if (System.Object.ReferenceEquals( b, null )) {
	            return false;
	        }
	        if (a.item1 == null && b.item1 != null) {
	            return false;
	        }
	        if (a.item2 == null && b.item2 != null) {
	            return false;
	        }
	        if (a.item3 == null && b.item3 != null) {
	            return false;
	        }
	        return System.Object.Equals(a.item1, b.item1) 
	            && System.Object.Equals(a.item2, b.item2)
	            && System.Object.Equals(a.item3, b.item3);
	    }

	    public static bool operator!=( WellaliaTuple<T1, T2, T3> a, WellaliaTuple<T1, T2, T3> b ) { return !(a == b); }

		public void Unpack( System.Action<T1, T2, T3> unpackerDelegate ){
			unpackerDelegate( Item1, Item2, Item3 );
		}

    }//^^^ Wellalia Tuple



    //4 Arguments
    public sealed class WellaliaTuple<T1, T2, T3, T4> {
		private readonly T1 item1;
		private readonly T2 item2;
		private readonly T3 item3;
		private readonly T4 item4;

    	public WellaliaTuple( T1 item1, T2 item2, T3 item3, T4 item4 ){
			this.item1	= item1;
			this.item2 	= item2;
			this.item3 	= item3;
			this.item4 	= item4;
    	}

		// Public accessors. Note: No setters!
		public T1 Item1 { get { return item1; } }
		public T2 Item2 { get { return item2; } }
		public T3 Item3 { get { return item3; } }
		public T4 Item4 { get { return item4; } }

	    public override int GetHashCode() {
       		int hash = 17;
        	hash = hash * 23 + ((item1 == null) ? 0 : item1.GetHashCode());
        	hash = hash * 23 + ((item2 == null) ? 0 : item2.GetHashCode());
        	hash = hash * 23 + ((item3 == null) ? 0 : item3.GetHashCode());
        	hash = hash * 23 + ((item4 == null) ? 0 : item4.GetHashCode());
        	return hash;
	    }

	    public override bool Equals(object o) {
	        if (o == null || o.GetType() != typeof( WellaliaTuple<T1, T2, T3, T4> )) {
	            return false;
	        }
	        WellaliaTuple<T1, T2, T3, T4> eppTup = (WellaliaTuple<T1, T2, T3, T4>)o;
	        return this == eppTup;
	       
	    }

	    
	    public static bool operator==( WellaliaTuple<T1, T2, T3, T4> a, WellaliaTuple<T1, T2, T3, T4> b ) {
	        if (System.Object.ReferenceEquals( a, null )) {
	            return System.Object.ReferenceEquals( b, null );
	        }
	        if (System.Object.ReferenceEquals( b, null )) {
	            return false;
	        }
	        if (a.item1 == null && b.item1 != null) {
	            return false;
	        }
	        if (a.item2 == null && b.item2 != null) {
	            return false;
	        }
	        if (a.item3 == null && b.item3 != null) {
	            return false;
	        }
	        if (a.item4 == null && b.item4 != null) {
	            return false;
	        }
	        return System.Object.Equals(a.item1, b.item1) 
	            && System.Object.Equals(a.item2, b.item2)
	            && System.Object.Equals(a.item3, b.item3)
	            && System.Object.Equals(a.item4, b.item4);
	    }

	    public static bool operator!=( WellaliaTuple<T1, T2, T3, T4> a, WellaliaTuple<T1, T2, T3, T4> b ) { return !(a == b); }

		public void Unpack( System.Action<T1, T2, T3, T4> unpackerDelegate ){
			unpackerDelegate( Item1, Item2, Item3, Item4 );
		}

    }//^^^ Wellalia Tuple
}//^^^ Wellalia

/*
 * Concrete subclass of DataSetLoadAbstractBehaviour that adds no members of its own.
 */
using UnityEngine;


public class DataSetLoadBehaviour : DataSetLoadAbstractBehaviour {
			
}

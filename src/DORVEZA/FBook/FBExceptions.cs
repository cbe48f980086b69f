/*
 * Three exception types that take no arguments and carry nothing beyond their type.
 */
using UnityEngine;

namespace DORVEZA.FBook {
	public class UserNotAvailableException : System.Exception {
		public UserNotAvailableException() {}
	}

	public class MissingDataException : System.Exception {
		public MissingDataException() {}
	}

	public class MissingUserException : System.Exception {
		public MissingUserException() {}
	}

}

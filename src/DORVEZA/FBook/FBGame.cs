/*
 * Holds two shared read-only string keys for the rank and rank-dropped values.
 */
using UnityEngine;

namespace DORVEZA.FBook {
	public static class FBGame {

		public static readonly string Rank = "fbook_rank";
		public static readonly string RankDropped = "fbook_rank_dropped";
	}
}

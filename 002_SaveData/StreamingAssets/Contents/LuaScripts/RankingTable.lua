-- Ranking (C#: RankingView): the number of ranked players shown beside the list; no ranking service
-- counts them here.
Ranking_TotalUser = 0

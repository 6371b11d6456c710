/*
 * Holds one user-made level's database record as a serializable set of public fields, such as
 * author, level data, vote counts and creation text; the constructor copies each of its eleven
 * arguments into the field of matching name.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UserLevelFields{
	//database fields
	public int lid;
    public string author;
	public int difficulty;
	public int difficultyVotes;
	public int downloads;
	public int flag;
	public string levelData;
	public string name;
	public int ranking;
	public int rankingVotes;
	public string created;
	
	public UserLevelFields (int lid1, string author1, int difficulty1, int difficultyVotes1, int downloads1, int flag1, string levelData1, string name1, int ranking1, int rankingVotes1, string created1){
		this.lid=lid1;
		this.author=author1;
		this.difficulty=difficulty1;
		this.difficultyVotes=difficultyVotes1;
		this.downloads=downloads1;
		this.flag=flag1;
		this.levelData=levelData1;
		this.name=name1;
		this.ranking=ranking1;
		this.rankingVotes=rankingVotes1;
		this.created=created1;
		
	}
}

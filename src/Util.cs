/*
 * Builds random photo captions for skeletons, plants, artefacts and monsters from fixed word
 * arrays. Each word slot draws from a static pool list copied from its array. A drawn word is
 * removed, so a slot repeats no word until its pool is used up, and then the pool is refilled from
 * the full array. The pools are static, so all callers share them and they keep their state
 * between calls. Plant, artefact and monster captions choose "A " or "An " from the adjective's
 * first letter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Util
{
	/// <summary>
	/// Pools hold the words still available for each slot. Each starts null and is created from its
	/// array on first use. An emptied pool is rebuilt the same way, so both cases lead to a full
	/// copy.
	/// </summary>
	private static List<string> currentSkeletonNames = null;
	private static List<string> currentSkeletonAdjectives = null;
	private static List<string> currentSkeletonNominers = null;
	/// <summary>
	/// Draws names from a separate copy of skeletonNames, so a name taken for a plant stays
	/// available to skeleton captions, and the reverse.
	/// </summary>
	private static List<string> currentPlantNames = null;
	private static List<string> currentPlantAdjectives = null;
	private static List<string> currentPlantNominers = null;
	private static List<string> currentArtefactAdjectives = null;
	private static List<string> currentArtefactNominers = null;
	private static List<string> currentMonsterAdjectives = null;
	private static List<string> currentMonsterNominers = null;
	
	/// <summary>
	/// The arrays below are only read through pool copies made with new List, so removing from a
	/// pool never shrinks an array.
	/// </summary>
	private static string[] skeletonNames = new string[]{
		"Abbot", "Adam", "Alan", "Albert", "Alfie", "Alfred", "Alvin", "Andrew", "Angus", "Anthony",
		"Archi", "Arnold", "Arthur", "Axel", "Barnaby", "Barry", "Barti", "Benni", "Benji", "Benton",
		"Beavis", "Bob", "Boris", "Bradley", "Brian", "Bruce", "Bruno", "Buck", "Bud", "Burton",
		"Caleb", "Calvin", "Carrol", "Carter", "Casey", "Casper", "Cecil", "Cedric", "Chad", "Chandler",
		"Charles", "Chester", "Chris", "Clarence", "Claude", "Clayton", "Cliff", "Clive", "Clyde", "Cole",
		"Colin", "Conan", "Conny", "Crispy", "Curt", "Curtis", "Craig", "Dalton", "Damon", "Danny", 
		"Darcy", "Davy", "Dean", "Dennis", "Derek", "Dexter", "Dick", "Dillon","Dirk", "Dixon", 
		"Dom", "Donald", "Dorian", "Douglas", "Doyle", "Drake", "Dudley", "Duncan", "Dwayne", "Dwight",
		"Dylan", "Earl", "Edgar", "Edmond" , "Egbert" ,"Elliot", "Elmer", "Elroy", "Elton", "Elvis",
		"Emmett", "Eric", "Errol", "Erwin", "Ethan", "Eugene", "Evan", "Farley", "Farrell", "Felix", 
		"Fenton", "Ferdinand", "Fergus", "Fitzgerald", "Fletcher", "Floyd", "Foster", "Francis", "Frank", "Frasier",
		"Frederick", "Gale", "Garret", "Garth", "George", "Gilbert", "Godfrey", "Godwin", "Graham", "Greg", 
		"Griswold", "Grover", "Guy", "Hadley", "Hardy", "Harley", "Harold", "Harry", "Harrison", "Hector",
		"Henry", "Homer", "Horace", "Howard", "Hubert", "Hugh", "Humphrey", "Ian", "Igor", "Irvin",
		"Isaac", "Ivan", "Jack", "James", "Jarvis", "Jason", "Jeffrey", "Jeremy", "Jerome", "Jesse",
		"John", "Jonny", "Justin", "Keith", "Kelsey", "Kelvin", "Kenneth", "Kent", "Kevin", "Kilian",
		"Kirby", "Konrad", "Kurt", "Kyle", "Lambert", "Landon", "Lars", "Laurence", "Lenny",
		"Leroy", "Leslie", "Lester", "Lionel", "Louis", "Lucas", "Malcolm", "Melvin", "Marcus", "Martin",
		"Marvin", "Matthew", "Maurice", "Maxwell", "Melville", "Merlin", "Mickey", "Miles", "Montgomery", "Morgan",
		"Morris", "Morton", "Murray", "Nathaniel", "Neal", "Neville", "Nick", "Nigel", "Norman", "Norris",
		"Olaf", "Oliver", "Oscar", "Oswald", "Otis", "Owen", "Paul", "Percival", "Perry", "Peter",
		"Philbert", "Phil", "Phineas", "Pierce", "Quimby", "Quentin", "Quincy", "Ralph" ,"Ramsey" ,"Randolph", 
		"Raymond", "Reginald", "Richard", "Ridley", "Riley", "Robert", "Rodney", "Roger" ,"Roland" ,"Rolf", 
		"Ronald", "Rory", "Ross", "Roy", "Rufus", "Rupert", "Russel", "Samson", "Samuel", "Scott", 
		"Sean", "Sebastian" ,"Seth" ,"Seymour", "Shamus", "Shawn", "Shelley", "Sherlock", "Sherman", "Sidney",
		"Sigmund", "Simon", "Spencer", "Stacy", "Stanley", "Stephen", "Steward", "Theodore", "Thomas", "Timothy", 
		"Titus", "Toby", "Todd", "Tony", "Travis", "Trent", "Trevor", "Troy", "Tyler", "Udolf", 
		"Vance", "Vernon", "Victor", "Vincent", "Wallace", "Walter", "Walton", "Warren", "Wayne", "Wesley", 
		"Wilbur", "William" ,"Winston", "Zach"
	};
	
	private static string[] skeletonAdjectives = new string[]{
		"abominable", "appalling", "awful", "dreadful", "eerie", "frightful", "grisly", "gruesome", "hideous", "horrid", 
		"starved", "anorexic", "malnourished", "ghastly", "scary", "spooky", "creepy", "wicked", "skinny", "bony",
		"slender", "unholy", "happy", "cheerful", "ecstatic", "playful", "pointy", "piked", "spear-wielding", "rotting",
		"decaying", "pale", "blanched", "bleached", "pasty", "thin", "white", "lean", "meager", "slim",
		"small", "dieting", "lonely"
	};
	
	// creature types
	private static string[] skeletonNominers = new string[]{
		"Skeleton", "Zombie", "Ghoul", "Wight", "Undead", "Abomination",
		"Bone Pile", "Revenant", "Wraith", "Lich", "Ghast", "Mummy", "Freak",
		"Horror", "Fiend", "Bone Freak", "Rattler", "Native", "Rib Cage", "Lurker"
		
	};
	
	// states of botanical beauty
	private static string[] plantAdjectives = new string[]{
		"bushy", "leafy", "bristling", "colorful", "green", "lush", "verdant", "blooming", "growing", "sprouting",
		"interesting", "amusing", "exotic", "alien", "bizarre", "weird", "fascinating", "lovely", "unusual", "strange"
	};
	
	// types of plant life
	private static string[] plantNominers = new string[]{
		"Plant", "Flower", "Herb", "Shrub", "Weed", "Brush", "Undergrowth", "Thicket", "Copse", "Green Thing", 
		"Greenery", "Bush", "Vegetation", "Flora"
	};
	
	// artefact attributes
	private static string[] artefactAdjectives = new string[]{
		 "interesting", "amusing", "exotic", "alien", "bizarre", "weird", "fascinating", "lovely", "unusual", "strange",
		 "stony", "ancient", "age-old", "antique", "worn", "aged", "expressionless", "chiseled", "surely faked", "fabricated",
		 "ugly", "crappily made"
	};
	
	private static string[] artefactNominers = new string[]{ 
		"... Mask?", "Face", "Artefact", "Antiquity", "Relic", "Rarity", "Statue", "Thing", "Fragment", "Souvenir",
		"Figure", "Sculpture"
	};
	
	// oversized qualities
	private static string[] monsterAdjectives = new string[]{
		"huge", "gigantic", "colossal", "enormous", "gargantuan", "giant", "massive", "towering", "scaly", "leathery",
		"wrinkled", "multicolored", "colorful", "scary", "impressive", "remarkable", "rare", "uncommon", "unlikely", "feathered",
		"flying"
	};
	
	//oversized denominators
	private static string[] monsterNomines = new string[]{
		"Snake", "Monster", "Dragon", "Reptile", "Serpent", "Animatronic", "Beast", "Horror"
	};
	
	#region PHOTO SUBTITLES
	// Generate a random photo subtitle of a skeleton character
	public static string GetSkeletonPhotoSubtitle()
	{
		// Builds "name, the adjective noun" from three pools: a name, then ", the eerie ", then
		// "Skeleton". Each pool is refilled if it is null or empty before drawing, so Count is at
		// least one and every index is valid.
		string result = string.Empty;
		
		if(currentSkeletonNames == null)
			currentSkeletonNames = new List<string>(skeletonNames);
		else if(currentSkeletonNames.Count <= 0)
			currentSkeletonNames = new List<string>(skeletonNames);
		
		// Integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1.
		int randomIndex = UnityEngine.Random.Range(0, currentSkeletonNames.Count);
	
		result += currentSkeletonNames[randomIndex];
		result += ", the ";	
		// Removing the drawn name keeps it from returning until every name has been used, after
		// which the pool refills.
		currentSkeletonNames.RemoveAt(randomIndex);
		
		if(currentSkeletonAdjectives == null)
			currentSkeletonAdjectives = new List<string>(skeletonAdjectives);
		else if(currentSkeletonAdjectives.Count <= 0)
			currentSkeletonAdjectives = new List<string>(skeletonAdjectives);
		
		randomIndex = UnityEngine.Random.Range(0, currentSkeletonAdjectives.Count);
		
		result += currentSkeletonAdjectives[randomIndex];
		result += " ";
		currentSkeletonAdjectives.RemoveAt(randomIndex);

		if(currentSkeletonNominers == null)
			currentSkeletonNominers = new List<string>(skeletonNominers);
		else if(currentSkeletonNominers.Count <= 0)
			currentSkeletonNominers = new List<string>(skeletonNominers);
		
		randomIndex = UnityEngine.Random.Range(0, currentSkeletonNominers.Count);

		result += currentSkeletonNominers[randomIndex];
		// With 20 entries in skeletonNominers, once the pool is filled the next twenty skeleton
		// captions use twenty different nouns.
		currentSkeletonNominers.RemoveAt(randomIndex);			
		
		return result;
	}

	// Generate a random photo subtitle of a plant character
	public static string GetPlantPhotoSubtitle()
	{
		// Plant captions take one of two shapes. About once in a hundred calls it is a named
		// "name, the adjective noun"; otherwise it is "A" or "An" followed by the adjective and
		// the noun.
		string result = string.Empty;
		
		if(currentPlantAdjectives == null)
			currentPlantAdjectives = new List<string>(plantAdjectives);
		else if(currentPlantAdjectives.Count <= 0)
			currentPlantAdjectives = new List<string>(plantAdjectives);
		
		int randomIndex = UnityEngine.Random.Range(0, currentPlantAdjectives.Count);
	
		string plantAdjective = currentPlantAdjectives[randomIndex];
		// The trailing space goes onto the adjective here, so both branches can append the noun
		// directly after it.
		plantAdjective += " ";
		currentPlantAdjectives.RemoveAt(randomIndex);
		// Float Random.Range includes both ends, so this branch is taken for draws from 0 to 0.01,
		// roughly one percent of calls. The adjective is drawn before the branch, so it leaves its
		// pool in either case.
		if(UnityEngine.Random.Range(0f,1f) <= 0.01f)
		{
			// Only this rare branch touches currentPlantNames, so that pool empties far more
			// slowly than the others.
			if(currentPlantNames == null)
				currentPlantNames = new List<string>(skeletonNames);
			else if(currentPlantNames.Count <= 0)
				currentPlantNames = new List<string>(skeletonNames);
			
			int index = UnityEngine.Random.Range(0, currentPlantNames.Count);
		
			result += currentPlantNames[index];
			result += ", the ";	
			result += plantAdjective;
			currentPlantNames.RemoveAt(index);
		}
		else
		{		
			// write the indefinite article
			string article = "A ";
			// Picks "An " when the adjective starts with a lowercase vowel: "exotic " gives "An
			// exotic ", while "lush " gives "A lush ". Index 0 always exists because the space was
			// appended. Only lowercase vowels are tested, and every adjective array is written in
			// lowercase.
			if(plantAdjective[0] == 'a' || plantAdjective[0] == 'e' || plantAdjective[0] == 'i' || 
				plantAdjective[0] == 'o' || plantAdjective[0] == 'u')
				article = "An ";
			result += article;		
			result += plantAdjective;
		}

		// The noun is drawn last in both branches and lands straight after the adjective's space.
		if(currentPlantNominers == null)
			currentPlantNominers = new List<string>(plantNominers);
		else if(currentPlantNominers.Count <= 0)
			currentPlantNominers = new List<string>(plantNominers);
		
		randomIndex = UnityEngine.Random.Range(0, currentPlantNominers.Count);

		result += currentPlantNominers[randomIndex];
		currentPlantNominers.RemoveAt(randomIndex);			
		
		return result;
	}

	// Generate a random photo subtitle artefact
	public static string GetArtefactPhotoSubtitle()
	{
		// Uses the same article rule as plant captions and always has the form article, adjective,
		// noun, such as "An ancient Relic" or "A stony Statue".
		string result = string.Empty;
		
		if(currentArtefactAdjectives == null)
			currentArtefactAdjectives = new List<string>(artefactAdjectives);
		else if(currentArtefactAdjectives.Count <= 0)
			currentArtefactAdjectives = new List<string>(artefactAdjectives);
		
		int randomIndex = UnityEngine.Random.Range(0, currentArtefactAdjectives.Count);
	
		string adjective = currentArtefactAdjectives[randomIndex];
		adjective += " ";
		currentArtefactAdjectives.RemoveAt(randomIndex);
		
		// write the indefinite article
		string article = "A ";
		// Same lowercase vowel test; for example, "ugly " gives "An ugly ".
		if(adjective[0] == 'a' || adjective[0] == 'e' || adjective[0] == 'i' || 
				adjective[0] == 'o' || adjective[0] == 'u')
			article = "An ";
		result += article;		
		result += adjective;

		if(currentArtefactNominers == null)
			currentArtefactNominers = new List<string>(artefactNominers);
		else if(currentArtefactNominers.Count <= 0)
			currentArtefactNominers = new List<string>(artefactNominers);
		
		// With 12 entries in artefactNominers, once the pool is filled the next twelve artefact
		// captions use twelve different nouns.
		randomIndex = UnityEngine.Random.Range(0, currentArtefactNominers.Count);

		result += currentArtefactNominers[randomIndex];
		currentArtefactNominers.RemoveAt(randomIndex);			
		
		return result;
	}

	// Generate a random photo subtitle of a monster character
	public static string GetMonsterPhotoSubtitle()
	{
		// Monster captions read "A" or "An", then an adjective and a noun, such as "A huge Dragon"
		// or "An enormous Serpent".
		string result = string.Empty;
		
		if(currentMonsterAdjectives == null)
			currentMonsterAdjectives = new List<string>(monsterAdjectives);
		else if(currentMonsterAdjectives.Count <= 0)
			currentMonsterAdjectives = new List<string>(monsterAdjectives);
		
		int randomIndex = UnityEngine.Random.Range(0, currentMonsterAdjectives.Count);
	
		string adjective = currentMonsterAdjectives[randomIndex];
		adjective += " ";
		currentMonsterAdjectives.RemoveAt(randomIndex);
		
		// write the indefinite article
		string article = "A ";
		if(adjective[0] == 'a' || adjective[0] == 'e' || adjective[0] == 'i' || 
				adjective[0] == 'o' || adjective[0] == 'u')
			article = "An ";
		result += article;		
		result += adjective;

		// currentMonsterNominers is filled from monsterNomines. With its 8 nouns, eight captions
		// in a row use eight different nouns, and the ninth call refills the pool.
		if(currentMonsterNominers == null)
			currentMonsterNominers = new List<string>(monsterNomines);
		else if(currentMonsterNominers.Count <= 0)
			currentMonsterNominers = new List<string>(monsterNomines);
		
		randomIndex = UnityEngine.Random.Range(0, currentMonsterNominers.Count);

		result += currentMonsterNominers[randomIndex];
		currentMonsterNominers.RemoveAt(randomIndex);			
		
		return result;
	}
	#endregion
}

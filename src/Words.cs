/*
 * Serves random spellings from a single flat array of word pairs, where each even index holds a
 * correct spelling and the next odd index holds a misspelled form of it. Both lookups count pairs
 * as half the array length and pick one pair at random. They draw independently, so one call of
 * each does not return two forms of the same word.
 */
using UnityEngine;

public class Words : MonoBehaviour
{
    public static string GetMisspelledWord()
    {
        // Integer division counts whole pairs, and Random.Range with int arguments excludes its
        // upper bound, so index runs from zero to the pair count minus one. E.g. with 10 entries
        // there are 5 pairs, and index 3 maps to entry 7, the misspelled half of the fourth pair.
        int index = words.Length/2;
        index = Random.Range(0, index);
        return words[index * 2 + 1];
    }

    public static string GetRandomWord()
    {
        // Same pair choice, but index times two selects the correct spelling, so index 3 maps to
        // entry 6.
        int index = words.Length / 2;
        index = Random.Range(0, index);
        return words[index * 2];
    }
    
    /// <summary>
    /// Each correct spelling must sit directly before its misspelling, and the entry count must
    /// stay even, since a trailing odd entry would never be chosen. Some pairs appear more than
    /// once, which makes them proportionally more likely to be picked.
    /// </summary>
    public static string[] words = { "accommodate", "accomodate", "which", "wich", "receive", "recieve", "until", "untill", "occurred", "occured", "separate", "seperate", "government", "goverment", "definitely", "definately", "publicly", "publically", "liaison", "liason", "lollipop", "lollypop", "beautiful", "beatiful", "tomorrow", "tommorow", "unforeseen", "unforseen", "idiosyncrasy", "idiosyncracy", "unfortunately", "unfortunatly", "across", "accross", "aggression", "agression", "remember", "remeber", "tattoo", "tatoo", "apparently", "apparantly", "calendar", "calender", "independent", "independant", "persistent", "persistant", "propaganda", "propoganda", "february", "febuary", "readable", "readible", "believe", "beleive", "business", "buisness", "achieve", "acheive", "awful", "aweful", "a lot", "alot", "amateur", "amatuer", "annually", "anually", "apparent", "apparant", "arctic", "artic", "argument", "arguement", "awful", "awfull", "because", "becuase", "beginning", "begining", "calendar", "calender", "category", "catagory", "cemetery", "cemetary", "chief", "cheif", "colleague", "collegue", "coming", "comming", "committed", "comitted", "deceive", "decieve", "definitely", "definately", "desperate", "desparate", "dilemma", "dilema", "disastrous", "disasterous", "embarrass", "embarass", "equipment", "equiptment", "existence", "existance", "experience", "experiance", "fascinating", "facinating", "fiery", "firey", "friend", "freind", "gauge", "guage", "grateful", "greatful", "guarantee", "garantee", "guidance", "guidence", "harass", "harrass", "hierarchy", "heirarchy", "hygiene", "hygene", "hypocrite", "hipocrit", "imitate", "immitate", "immediately", "imediately", "independent", "independant", "inoculate", "innoculate", "kernel", "kernal", "liaison", "liason", "maintenance", "maintainance", "medieval", "medevil", "memento", "momento", "millennium", "millenium", "miniature", "miniture", "misspell", "mispell", "necessary", "neccessary", "niece", "neice", "noticeable", "noticable", "occasion", "occassion", "occurrence", "occurrance", "parliament", "parliment", "perseverance", "perseverence", "personnel", "personell", "possession", "posession", "potatoes", "potatos", "presence", "presance", "privilege", "privelege", "privilege", "priviledge", "pronunciation", "pronounciation", "publicly", "publically", "queue", "que", "receive", "recieve", "recommend", "recomend", "relevant", "relevent", "religious", "religous", "rhythm", "rythm", "seize", "sieze", "separate", "seperate", "speech", "speach", "successful", "sucessful", "surprise", "suprise", "tomatoes", "tomatos", "twelfth", "twelvth", "tyranny", "tyrany", "underrate", "underate", "until", "untill", "upholstery", "upholstry", "vacuum", "vaccuum", "vehicle", "vehical", "vicious", "visious", "weird", "wierd", "welfare", "wellfare", "withhold", "withold", "address", "adress", "advertise", "advertice", "forty", "fourty", "grammar", "grammer", "heroes", "heros", "judgment", "judgement", "laboratory", "labratory", "library", "libary", "marriage", "marrage", "mathematics", "mathmatics", "piece of pie", "peace of pie", "cold weather", "cold whether", "it's good", "its good", "schedule", "scedule", "loose fit", "lose fit", "win or lose", "win or loose", "they're here", "their here", "over there", "over their", "stopping", "stoping", "rainy weather", "rainy wether", "you're dumb", "your dumb", "gist", "jist" ,"absence", "abcense", "acquit", "aquit", "acreage", "acrage", "annually", "anually", "buoy", "bouy", "caribbean", "carribean", "drunkenness", "drunkeness", "welfare" , "welfair", "less than", "less then" };

}

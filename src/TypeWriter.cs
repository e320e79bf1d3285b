/*
 * Types _Text into a TextMesh one character every _VariableTime seconds from a coroutine, playing
 * the "Scan" clip meanwhile. Once typing is done and isRandomNumberChanger is set, a repeating
 * invoke redraws a random 12-character letter/digit suffix after the typed text. Typing starts at
 * Start when autoStart is set, otherwise after _timetostart seconds. With isStarting,
 * ShowStartMessage replaces the text with newText after 5 seconds and retypes it from zero. count,
 * _CombinedText and combinedText are the state shared between the coroutine and the random
 * generator.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class TypeWriter : MonoBehaviour {
    public char[] _Characters;
    public string _Text;
    public string newText;
    public TextMesh _TextMesh;
    public float _VariableTime = 0.1f;
    private string _CombinedText;
    private int count;
    public bool isRandomNumberChanger;
    private bool hasCompletedSequence;
    /// <summary>
    /// Holds only the typed text, so each random refresh rebuilds from it and replaces the previous
    /// suffix instead of appending to it.
    /// </summary>
    private string combinedText;
    public float _RefreshSpeed;
    public bool autoStart;
    public float _timetostart;
    public bool isStarting;

    void Start()
    {
        if (_TextMesh == null)
            _TextMesh = base.gameObject.GetComponent(typeof(TextMesh)) as TextMesh;

        try
        {
            // A null _Text throws here; the catch only logs, leaving _Characters as it was.
            _Characters = _Text.ToCharArray();
        }
        catch
        {
            Debug.Log("Couldn't do the operation of splitting text");
        }
        if (autoStart)
        {
            StartCoroutine(MoveLetterOneByOne());
        }
        else
        {
            if (_timetostart != 0)
            {
				Invoke("InvokedStart",_timetostart);
            }
        }

		if (isStarting)
		{
			Invoke("ShowStartMessage",5);

		}
    }

	public void ShowStartMessage()
	{
		_Text = newText ;
		
		try
		{
			_Characters = _Text.ToCharArray();
		}
		catch
		{
			Debug.Log("Couldn't do the operation of splitting text");
		}
		
		// All typing state is cleared and the random refresh is cancelled before the new text is
		// typed.
		count =0 ;
		hasCompletedSequence = false;
		CancelInvoke("RandomLetterGenerator");
		
		_CombinedText = string.Empty;
		combinedText = string.Empty;
		
		StopAllCoroutines();
		StartCoroutine(MoveLetterOneByOne());
		
	}

	public void InvokedStart()
	{
		StartCoroutine(MoveLetterOneByOne());

	}

    void Update()
    {
       
    }

    /// <summary>
    /// The text argument is stored in newText and shown only when ShowStartMessage fires after the
    /// given number of seconds; until then, the current _Text is what gets typed.
    /// </summary>
    public void StartWrite(float time,string text)
    {
        newText = text;

        if (_TextMesh == null)
            _TextMesh = base.gameObject.GetComponent(typeof(TextMesh)) as TextMesh;

        try
        {
            _Characters = _Text.ToCharArray();
        }
        catch
        {
            Debug.Log("Couldn't do the operation of splitting text");
        }
        if (autoStart)
        {
            StopAllCoroutines();
            StartCoroutine(MoveLetterOneByOne());
        }
        else
        {
            if (_timetostart != 0)
            {
                Invoke("InvokedStart", _timetostart);
            }
        }

        Invoke("ShowStartMessage", time);

    }
    public void StopWrite()
    {
        // CancelInvoke with no argument also drops any pending ShowStartMessage, InvokedStart and
        // random refresh.
        _TextMesh.text = string.Empty;
        count = 0;

        _CombinedText = string.Empty;
        combinedText = string.Empty;

        StopAllCoroutines();
        CancelInvoke();

    }


    public void RandomLetterGenerator()
    {
        if (hasCompletedSequence)
        {
            _CombinedText = combinedText;

            // The suffix follows the pattern letter, digit, letter, letter, repeated three times,
            // for example "K3PD7QM1ZA8T"; ToUpper leaves the digits unchanged.
            _CombinedText = _CombinedText + GetRandomLetter().ToString().ToUpper()
                                          + GetRandomNumber().ToString().ToUpper()
                                          + GetRandomLetter().ToString().ToUpper()
                                          + GetRandomLetter().ToString().ToUpper()
                                          + GetRandomNumber().ToString().ToUpper()
                                          + GetRandomLetter().ToString().ToUpper()
                                          + GetRandomLetter().ToString().ToUpper()
                                          + GetRandomNumber().ToString().ToUpper()
                                          + GetRandomLetter().ToString().ToUpper()
                                          + GetRandomLetter().ToString().ToUpper()
                                          + GetRandomNumber().ToString().ToUpper()
                                          + GetRandomLetter().ToString().ToUpper()
                                          ;

            _TextMesh.text = _CombinedText;
        }
    }

    public char GetRandomLetter()
    {

        int randomLetterInt = UnityEngine.Random.Range(0, 26);
        // Range excludes its upper bound, so 0..25 plus 97 maps onto 'a'..'z'.
        char letter = (char)(randomLetterInt + 97);
        return letter;

    }
    public int GetRandomNumber()
    {
        int randomNumber = UnityEngine.Random.Range(0, 10);

        return randomNumber;
    }

    IEnumerator MoveLetterOneByOne()
    {
        SoundManager.PlayClip("Scan", false,1f,0);

        // Each character is appended before the wait but displayed after it, so "HI" at 0.1 shows
        // "H" at 0.1 s and "HI" at 0.2 s.
        while (count < _Characters.Length)
        {
            _CombinedText = _CombinedText + _Characters[count].ToString();
            yield return new WaitForSeconds(_VariableTime);
            count++;

            _TextMesh.text = _CombinedText;
            combinedText = _CombinedText;
        }



        hasCompletedSequence = true;

        if(isRandomNumberChanger)
        {
            // The first refresh runs immediately, then one runs every _RefreshSpeed seconds until
            // cancelled.
            InvokeRepeating("RandomLetterGenerator", 0f, _RefreshSpeed); 
        }
        
        SoundManager.StopSound("Scan");

    }
}

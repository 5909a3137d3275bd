/*
 * Runs a one-word typing exercise: the displayed text is the part of the word still to type, and
 * each correct keypress strips its first character. When nothing remains, the same word is loaded
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TyperGame : MonoBehaviour
{
    public Text wordOutput;
    private string remainingWord = string.Empty;
    private string currentWord = "Mẹ";

    void Start()
    {
        SetCurrentWord();
    }

    private void SetCurrentWord()
    {
        SetRemainingWord(currentWord);
    }

    private void SetRemainingWord(string newString)
    {
        remainingWord = newString;
        wordOutput.text = remainingWord;
    }
    void Update()
    {
        CheckInput();
    }

    private void CheckInput()
    {
        if (Input.anyKeyDown)
        {
            string keysPressed = Input.inputString;

            // Frames where inputString holds several characters, or none, are ignored.
            if (keysPressed.Length == 1)
            {
                EnterLetter(keysPressed);
                if (IsWordComplete())
                    SetCurrentWord();
            }
               
        }
     }

    private void EnterLetter(string typedLetter)
    {
        if (IsCorrectLetter(typedLetter))
            RemoveLetter();
    }

    private bool IsCorrectLetter(string letter)
    {
       // True only when the typed text is found at position 0, so with "Mẹ" remaining, typing "M"
       // leaves "ẹ" and any other key changes nothing.
       return remainingWord.IndexOf(letter) == 0;
    }

    private void RemoveLetter()
    {
      string newString = remainingWord.Remove(0, 1);
      SetRemainingWord(newString);
    }
    private bool IsWordComplete()
    {
        return remainingWord.Length == 0;
    }
}

/*
 * Shows a Conversation as a tree of messages, placing words into a fixed-size Text and paging when
 * it fills. DisplayConversation starts at the root, and DisplayMessage queues one message's words
 * and runs its message script. Update then fills or types the page and waits for clicks. When a
 * message ends, Update closes the box, follows its single option, or builds option buttons and
 * waits for Select. GlobalState.isInConversation is true from the start until the box closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TextBox : MonoBehaviour {

	/// <summary>
	/// Seconds per letter while the final queued word is typed out letter by letter.
	/// </summary>
	public float textSpeed = 0.1f;
	public Text messageText;
	public Text labelText;

	public bool conversationFinished = true;
	bool messageFinished = true;

	public GameObject optionRoot;
	public GameObject optionContainer;
	public GameObject optionPrefab;
	public GameObject boxRoot;

	/// <summary>
	/// Holds the message's words not yet placed. currentWord is the word taken from the queue but
	/// not yet shown; it is empty when the page is full or the text is done.
	/// </summary>
	List<string> remainingText;
	string currentWord;
	float letterTimer;
	bool waitingForOption = false;
	int optionSelect = -1;

	public int lastOption;

	string[] splitOn = {" "};

	Conversation conv;

	void Start()
	{
		
		// Registers this box in MessageFunctions so message scripts can call DisplayConversation
		// and reach boxRoot.
		MessageFunctions.textBox = gameObject.GetComponent<TextBox>();
	}
	
	public void DisplayConversation(Conversation c)
	{
		conv = c;
		
		// Start with the beginning of the conversation
		conv.CurrentMessage = conv.startMessage;
		DisplayMessage(conv.CurrentMessage);

		GlobalState.isInConversation = true;
	}
	
	void DisplayMessage(Message m)
	{
		// A message with empty text is a "call a message script" message
		if(m.text == string.Empty)
		{
			// A script message shows no text and leaves boxRoot as it is. Because messageFinished
			// is already true, the next Update moves on through its options.
			messageFinished = true;
			conv.finished = false;
			waitingForOption = false;
			optionSelect = -1;
			letterTimer = 0;
			labelText.text = m.label;
			messageText.text = string.Empty;
			
			MessageFunctions.MessageScript(m.id);
			
			return;
		}
		
		// Splitting on spaces with empty entries removed means repeated spaces add nothing. Text
		// made only of spaces leaves the list empty.
		remainingText = new List<string>(m.text.Split(splitOn,System.StringSplitOptions.RemoveEmptyEntries));
		currentWord = string.Empty;
		
		if(remainingText.Count == 0)
		{
			// This returns without running the message script.
			messageFinished = true;
			waitingForOption = false;
			optionSelect = -1;

			return;
		}
		
		messageFinished = false;
		conv.finished = false;
		waitingForOption = false;
		optionSelect = -1;
		letterTimer = 0;
		labelText.text = m.label;
		messageText.text = string.Empty;
		boxRoot.SetActive(true);
		
		GenerateNextWord();

		// The script runs after the first word is placed, so it acts while the text is still
		// showing.
		MessageFunctions.MessageScript(m.id);
	}

	void Update() {

		if(messageFinished && conv != null && !conv.finished && waitingForOption == false)
		{
			
			// Message is over so either make a selection or go to next message
			if(conv.CurrentMessage.optionList.Length == 0)
			{
				// If no options available, stop processing (will close box next go-round)
				conv.finished = true;
				// With no options, the conversation is marked finished here, and the closing block
				// below handles it.
				conv.hasRead = true;
				
			}else if(conv.CurrentMessage.optionList.Length == 1)
			{
				if(Input.GetButtonUp("Click") && GlobalState.canConverse)
				{
					// If there is only one option, skip straight to it and display
					
					conv.CurrentMessage = conv.CurrentMessage.optionList[0];
					DisplayMessage(conv.CurrentMessage);

				}
				// This returns every frame while a single-option message waits, so the typing and
				// closing code below is skipped.
				return;
			}else{
				// There are more than one options, present them and wait for a selection
				
				waitingForOption = true;
				
				// Clear old options
				for(int i = 0; i < optionContainer.transform.childCount; i++)
				{
					// Destroy is deferred until the end of the frame, so childCount stays fixed
					// and this loop reaches every old button.
					Destroy(optionContainer.transform.GetChild(i).gameObject);
				}
				
				//  Generate options
				for(int i = 0; i < conv.CurrentMessage.optionList.Length; i++)
				{
										
					string opText = conv.CurrentMessage.optionList[i].optionText;
					
					GameObject newOption = Instantiate(optionPrefab, Vector3.zero, Quaternion.identity) as GameObject;
					newOption.transform.SetParent(optionContainer.transform);

					newOption.transform.GetComponentInChildren<Text>(true).text = opText;
					// SetParent keeps world scale by default, so the local scale is reset to one
					// under the container.
					newOption.transform.localScale = Vector3.one;
					// This is the position in optionList that Select must later receive.
					newOption.transform.GetComponent<OptionSelectOnClick>().index = i;
				}
				
				optionRoot.SetActive(true);
			}			
		}
		
		if(waitingForOption && conv != null && !conv.finished && optionSelect != -1)
		{
			// The choice is recorded before moving on, so scripts can read which option led here.
			lastOption = optionSelect;
			conv.CurrentMessage = conv.CurrentMessage.optionList[optionSelect];
			optionRoot.SetActive(false);
			DisplayMessage(conv.CurrentMessage);
		}
		
		if(waitingForOption && optionSelect == -1)
		{
			return;
		}
		
		if(messageFinished && conv != null && conv.finished)
		{
			// Empty text means nothing to read, for example after a script message, so the box
			// closes at once. Otherwise the box waits for a click.
			if(messageText.text == string.Empty)
			{
				conv.finished = false;
				conv = null;
				boxRoot.SetActive(false);
				GlobalState.isInConversation = false;
				return;
			}else{
				
				// Allow click to finish the conversation (because/if there's nothing to show here)
				if(Input.GetButtonUp("Click") && GlobalState.canConverse)
				{
					conv.finished = false;
					conv = null;
					boxRoot.SetActive(false);
					GlobalState.isInConversation = false;
					return;
				}
			}
			
			
		}
		
		if(remainingText == null)
		{
			return;
		}
		
		if(remainingText.Count > 0)
		{
			// There is some text to display
			if(currentWord == string.Empty)
			{
				if(Input.GetButtonUp("Click") && GlobalState.canConverse)
				{
					messageText.text = string.Empty;
					GenerateNextWord();
					
				}
			}else{
				// Both branches fill at once, so while other words remain the whole page appears
				// in one frame.
				if(Input.GetButtonUp("Click") && GlobalState.canConverse)
				{
					FillUntilFull();
				}else{
					FillUntilFull();
				}
				
			}
			
		}else{
			// This is the last word of the message
			if(currentWord != string.Empty)
			{
				// Still text remaining to show
				if(Input.GetButtonUp("Click") && GlobalState.canConverse)
				{
					// Show all text immediately

					FillUntilFull();

				}else{
					// Type out the remaining letters
					letterTimer += Time.deltaTime;
					
					
					// At most one letter appears per frame, and leftover time carries over in
					// letterTimer. At a textSpeed of 0.1, a five-letter word takes at least half a
					// second.
					if(letterTimer > textSpeed)
					{
						letterTimer -= textSpeed;
						messageText.text += currentWord[0];
						currentWord = currentWord.Substring(1);
					}else{
						// Idle between letters
					}
				}
				
			}else{
				// Stop displaying message
				messageFinished = true;
			}
		}
		
	}
	
	void GenerateNextWord()
	{
		if(currentWord == string.Empty && remainingText.Count > 0)
		{
			currentWord = remainingText[0];

			string preString = messageText.text;

			messageText.text = currentWord;
			
			// The word is first measured alone against the box width.
			if(messageText.preferredWidth > messageText.GetComponent<RectTransform>().rect.width)
			{
				// Skip this one!  Word is too big
				messageText.text = preString;
				currentWord = string.Empty;
				remainingText.RemoveAt(0);
				GenerateNextWord();
			}else{

				if(preString == string.Empty)
				{
					messageText.text = currentWord;
				}else{
					messageText.text = preString + " " + currentWord;
				}

				// Next fits on one line...but will it also fit on the next?

				if(messageText.preferredHeight > messageText.GetComponent<RectTransform>().rect.height)
				{
					messageText.text = preString;
					currentWord = string.Empty;
				}else{

					if(preString == string.Empty)
					{
						// When the word fits, the text is put back without it, plus a joining
						// space, and the word leaves the queue. For example, with page "Pay the"
						// and next word "bill", the text becomes "Pay the " and currentWord
						// becomes "bill".
						messageText.text = preString;
					}else{
						messageText.text = preString + " ";
					}
					remainingText.RemoveAt(0);
				}
			}
			

		}

	}
	
	void FillUntilFull()
	{
		// Each pass appends the current word and pulls the next one. The loop stops when a word
		// won't fit or the queue is empty.
		while(currentWord != string.Empty)
		{
			messageText.text += currentWord;
			currentWord = string.Empty;
			GenerateNextWord();
		}
	}
	
	public void Select(int index)
	{
		optionSelect = index;
		// An index of -1 only clears the pick; any real index also marks the message finished so
		// Update follows it.
		if(index != -1)
		{
			messageFinished = true;
		}
	}
}

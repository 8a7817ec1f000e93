/*
 * Shows a short sequence of lines from Hades for one level, each paired with a facial expression
 * sprite. SetLevelID fills two parallel lists, expressionIds and lines, so that index i of one
 * matches index i of the other. It then rewinds the cursor and shows the first entry. NextClicked
 * steps through the lists one entry per call, swapping the sprite and the text, and once the
 * cursor runs past the last entry it asks the scene's GkGameController to hide Hades. The two
 * lists must therefore always grow together.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GkHadesExpression : MonoBehaviour
{
	public tk2dTextMesh textTitle;
	public tk2dSprite spriteExpression;
	public tk2dTextMesh textLine;

	/// <summary>
	/// Index of the next entry NextClicked will show; SetLevelID sets it to 0 and it advances by
	/// one after each entry is shown.
	/// </summary>
	int currentLineIndex = -1;
	/// <summary>
	/// Each entry is the suffix appended to "expressions_01_" to name the sprite; entry i goes with
	/// lines[i].
	/// </summary>
	List<string> expressionIds = new List<string>();
	List<string> lines = new List<string>();

	void Start()
	{
	}

	public void SetLevelID(int levelID)
	{
		// The last level gets a fixed title instead of a Roman numeral; any other level reads
		// "Level " followed by GkTaskData.Roman of its number.
		textTitle.text = levelID == GkGameController.maxLevelID ? "Infinite Shift" : "Level " + GkTaskData.Roman(levelID);
		
		// Each case appends pairs to the lists and never clears them, so the entries add to
		// whatever the lists already hold. A levelID with no case adds nothing, and the
		// NextClicked call at the end then finds 0 >= 0 and hides Hades right away.
		switch(levelID)
		{
			case 1:
				expressionIds.Add("b");
				// Verbatim strings keep their line breaks and leading whitespace, so the text mesh
				// receives them exactly as laid out here.
				lines.Add(@"Ahh, the new recruit. Welcome to Underworld LLC!
			          I am your boss, Hades. Pleasure to meet you.");

				expressionIds.Add("a");
				lines.Add(@"Now, you have been selected from the millions that pass through 
			here every day to become one of my brand spanking new Managers. 
			Congratulations!");

				expressionIds.Add("d");
				lines.Add(@"Now there should be a tutorial here somewhere ...");
			break;

        case 2:
                expressionIds.Add("b");
                lines.Add(@"Good work on that last job.");

                expressionIds.Add("a");
                lines.Add(@"As you can see, the Underworld has changed a lot from the past.
I mean, you have no real understanding of how much its changed, 
seeing as the is your first time coming here, but trust me.
It's different.");
            break;

        case 3:
                expressionIds.Add("a");
                lines.Add(@"You know this all used to be rocky crags and open pits filled with lava?
But with the wonderful advent of 'Bureaucracy', 
which I can't take credit for, this whole place
 changed.. Suits, concrete and money.");
            
                expressionIds.Add("c");
                lines.Add(@"Fantastic.");
            break;

        case 4:
                expressionIds.Add("c");
                lines.Add(@"So I saw what humanity was doing in the last century and said to myself, 
""Clearly they are torturing themselves pretty well, installing all of this red tape, 
obligatory systems for money, unfounded privilege, etc.""
So I stole it all and set it up down here.
Been working pretty well so far.");
            break;

        case 5:
                expressionIds.Add("a");
                lines.Add(@"You're doing well, kid. Better than most.");

                expressionIds.Add("e");
                lines.Add(@" Usually I'll just get people filling buildings 
with Heavenly Choirs, not doling out the judgement 
to the souls that deserve it. 
Or you've been filling the building with Heavenly 
Choirs anyway, I don't know.");

                expressionIds.Add("d");
                lines.Add(@"Haven't really been paying attention.");
            break;

        case 6:
                expressionIds.Add("e");
                lines.Add(@"Productivity is down");
                expressionIds.Add("f");
                lines.Add(@"This whole world peace thing is really eating into profits.");
                expressionIds.Add("d");
                lines.Add(@"Wait... are profits even a thing here?");
            break;

        case 7:
                expressionIds.Add("a");
                lines.Add(@"I'm just going upstairs for a jaunt.
Won't be too long.
Just need to pick up a few things.");
                expressionIds.Add("c");
                lines.Add(@"And maybe cause a few disasters.
See how my day goes.");
            break;

        case 8:
                expressionIds.Add("a");
                lines.Add(@"Good job so far. Most people don't make it this far.
I mean, usually they fail so many times that I just ended up killing them out of anger.");
                expressionIds.Add("e");
                lines.Add(@"But that won't happen with you.");
            break;

        case 9:
                expressionIds.Add("f");
                lines.Add(@"I am going to murder that intern!
I asked for a coffee without the tears of the innocent.");
                expressionIds.Add("e");
                lines.Add(@"Now it tastes all... hopeful.
There is no place for hope in hell.");
            break;

        case 10:
                expressionIds.Add("e");
                lines.Add(@"I wish the Obsidian Council would hurry up and regulate flying traffic.
Killed four harpies on my way to work this morning.");
                expressionIds.Add("a");
                lines.Add(@"But I was here all morning, wasn't I?");
            break;

        case 11:
                expressionIds.Add("b");
                lines.Add(@"Scrub up and look presentable.");
                expressionIds.Add("d");
                lines.Add(@"We're getting audited.
Smile, play nice, and everything will go smoothly.
I don't want to anger the man upstairs again.");
            break;

        case 12:
                expressionIds.Add("a");
                lines.Add(@"I like you.
You don't talk much, you get the job done and you're half decent looking.");
                expressionIds.Add("c");
                lines.Add(@"Everything a fallen angel wants in a lackey.");
            break;

        case 13:
                expressionIds.Add("d");
                lines.Add(@"Numbers are good across the board.
The Obsidian Council will be pleased.");
                expressionIds.Add("b");
                lines.Add(@"Which means I might get a raise.");
                expressionIds.Add("d");
                lines.Add(@"You... you might get an apple. Humans like apples, yeah?");
            break;

        case 14:
                expressionIds.Add("a");
                lines.Add(@"You've been in my employ almost a year.
Soon will come the valuations.");
                expressionIds.Add("c");
                lines.Add(@"And then, the best part of my year, the firing!
I'm looking forward to it.");
            break;

        case 15:
                expressionIds.Add("a");
                lines.Add(@"It seems you have passed through the guillotine unharmed.
Kudos.");
                expressionIds.Add("c");
                lines.Add(@"Now keep it up. The blade gets sharper every day it goes without blood.");
            break;

        case 16:
                expressionIds.Add("d");
                lines.Add(@"Looks like you pulled the Infinite Shift.");
                expressionIds.Add("a");
                lines.Add(@"Just keep going until you can't take anymore.
Then quit.
It's that simple.");
                expressionIds.Add("c");
                lines.Add(@"Be mindful however, that you're not the only one to pull this shift.
And you don't want to look bad in front of your peers, do you?");
            break;
    }

    	// Rewinding to 0 before NextClicked makes that first call show entry 0 and leave the
    	// cursor at 1.
    	currentLineIndex = 0;
		NextClicked();
	}

	void Update()
	{
	}

    void NextClicked()
    {
		// Past the end: for a level with three entries the fourth call lands here with
		// currentLineIndex 3. The cursor is not advanced on this path, so later calls keep landing
		// here.
		if(currentLineIndex >= lines.Count)
		{
			// Looked up on each pass rather than cached; if no GkGameController is in the scene,
			// nothing is hidden and the method just returns.
			GkGameController gkGameController = FindObjectOfType(typeof(GkGameController)) as GkGameController;
			if(gkGameController != null)
			{
				gkGameController.HideHades ();
			}
			return;
		}

        // For id "b" this selects the sprite named "expressions_01_b".
        spriteExpression.SetSprite("expressions_01_" + expressionIds[currentLineIndex]);

        textLine.text = lines[currentLineIndex];
		// Commit applies the newly assigned text to the text mesh.
		textLine.Commit();

		// Advanced only after the entry is shown, so the cursor always points at the next entry to
		// display.
		++currentLineIndex;
    }

}

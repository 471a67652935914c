/*
 * Drives a hand cursor over a grid of worker slots. The upper rows hold the slots of each project,
 * and the row indexed MaxProjects / NumProjectsWide holds idle company workers. Update moves the
 * cursor, skips rows with no slots, and picks up, drops, swaps or dismisses workers through
 * SwapWorker. Draw renders the hand and any held worker at the spot GetCursorPos computes for the
 * same cell. The held worker lives only in HeldWorker until placed or returned to the company
 * list.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TalmeLix;

namespace SynoNex
{
    public class WorkerManager
    {
        Texture2D Hand;
        Texture2D HandClosed;

        int CursorX;
        int CursorY;

        /// <summary>
        /// A worker taken out of a slot and not yet placed. It belongs to no list while held.
        /// </summary>
        DHIWorker HeldWorker;

        /// <summary>
        /// When set, confirming empties the slot and fires its worker instead of swapping.
        /// </summary>
        public bool FireMode;

        /// <summary>
        /// Shared by the direction, button and extra-button checks, which all take it by ref.
        /// </summary>
        public Utilities.PadState PreviousState;

        public void Update(GameTime time)
        {
            bool downLeft, downRight, downUp, downDown;
            Utilities.CheckDirections(0, out downLeft, out downRight, out downUp, out downDown, ref PreviousState);
            if (downLeft)
                CursorX--;
            if (downRight)
                CursorX++;
            if (downUp)
                CursorY--;
            if (downDown)
                CursorY++;
            if (downLeft || downRight || downUp || downDown)
                SoundManager.Get().PlaySound("blip1");

            // One row per full line of projects, plus the idle row. For example, MaxProjects 6 and
            // NumProjectsWide 3 give maxY 3: rows 0 and 1 for projects and row 2 for idle workers.
            int maxY = DHICompany.MaxProjects / DHICompany.NumProjectsWide + 1;
            // Adding maxY before the modulo makes moving up from row 0 wrap to the last row
            // instead of staying negative.
            if (CursorY < 0)
                CursorY += maxY;
            CursorY %= maxY;

            // Empty rows are skipped in the direction of travel, so pressing up keeps stepping
            // upward and any other input steps downward with wraparound.
            if (downUp)
            {
                while (WorkerManager.GetWorkerSlotsWide(this.CursorY) == 0)
                {
                    CursorY = CursorY > 0 ? CursorY - 1 : maxY;
                }
            }
            else
            {
                while (WorkerManager.GetWorkerSlotsWide(this.CursorY) == 0)
                    CursorY = (CursorY+1) % maxY;
            }

            // The skip loops above leave the cursor on a row with a nonzero slot count, which this
            // modulo depends on.
            if (CursorX < 0)
                CursorX += WorkerManager.GetWorkerSlotsWide(CursorY);
            CursorX %= WorkerManager.GetWorkerSlotsWide(CursorY);

            bool A, B, X, Y;
            bool Start, Back, LB, RB;
            Utilities.CheckButtons(0, out A, out B, out X, out Y, ref PreviousState);
            Utilities.CheckExtraButtons(0, out Start, out Back, out LB, out RB, ref PreviousState);

            if (A || Start)
            {
                if (FireMode)
                {
                    // Passing null removes the occupant without putting anything in its place.
                    DHIWorker dismissed = WorkerManager.SwapWorker(CursorX, CursorY, null);
                    if (dismissed != null)
                    {
                        dismissed.Fire();
                    }
                }
                else
                {
                    // Swaps the held worker into the slot and picks up whatever was there. An
                    // empty slot hands back null, so this also works as a plain drop.
                    this.HeldWorker = WorkerManager.SwapWorker(CursorX, CursorY, this.HeldWorker);
                }
                SoundManager.Get().PlaySound("doubleblip");
            }

            if (B || Back)
            {
                // Returning the held worker to the company list keeps it from being lost when the
                // screen is left.
                if (this.HeldWorker != null)
                {
                    DHICompany.Get().WorkerList.Add(HeldWorker);
                    this.HeldWorker = null;
                }
                DHICompany.Get().State = DHICompany.States.STATE_NOTEPAD;
            }

        }

        public void Draw(GameTime time)
        {
            if (Hand == null)
                Hand = BuilderGame.Cont.Load<Texture2D>("Hand");
            if( HandClosed == null )
                HandClosed = BuilderGame.Cont.Load<Texture2D>("HandClosed");

            if ( HeldWorker == null )
            {
                BuilderGame.Batch.Begin();
                BuilderGame.Batch.Draw(Hand, WorkerManager.GetCursorPos(CursorX, CursorY), Color.White);
                BuilderGame.Batch.End();
            }
            else
            {
                // The held worker is drawn 12 pixels below the cursor. The closed hand is drawn
                // after it so the hand appears on top.
                HeldWorker.Pos = WorkerManager.GetCursorPos(this.CursorX, this.CursorY);
                HeldWorker.Pos.Y += 12;
                HeldWorker.Draw(time);

                BuilderGame.Batch.Begin();
                BuilderGame.Batch.Draw(HandClosed, WorkerManager.GetCursorPos(CursorX, CursorY), Color.White);
                BuilderGame.Batch.End();
            }
        }

        /// <summary>
        /// Maps a grid cell to screen space. The idle row is laid out from the left of the
        /// company's worker frame. In project rows, x / WorkersPerProject picks the project column
        /// and x % WorkersPerProject picks the slot inside it. With WorkersPerProject 3, x = 4
        /// gives project column 1, slot 1.
        /// </summary>
        public static Vector2 GetCursorPos(int x, int y)
        {
            Vector2 pos = new Vector2();
            if (y == DHICompany.MaxProjects / DHICompany.NumProjectsWide)
            {
                Rectangle r = DHICompany.Get().WorkerFrame.Rect;
                pos.X = r.Left + DHICompany.WorkerOffsetX + x * DHICompany.WorkerSpacingX;
                pos.Y = DHICompany.Get().WorkerFrame.Rect.Top + DHICompany.WorkerOffsetY;
            }
            else
            {
                pos.X = DHICompany.ProjectsLeft + x / DHICompany.WorkersPerProject * DHICompany.ProjectSpacingX;
                pos.X += x % DHICompany.WorkersPerProject * DHICompany.WorkerSpacingX + DHICompany.WorkerProjOffsetX;
                pos.Y = DHICompany.ProjectsTop + y * DHICompany.ProjectSpacingY + DHICompany.WorkerProjOffsetY;
            }
            return pos;
        }

        /// <summary>
        /// The idle row has a fixed width. A project row counts the projects on it, clamped to
        /// 0..NumProjectsWide, times WorkersPerProject. With 5 projects and 3 per row, row 1 has 2
        /// projects and row 2 has none.
        /// </summary>
        public static int GetWorkerSlotsWide(int y)
        {
            if (y == DHICompany.MaxProjects / DHICompany.NumProjectsWide)
            {
                return DHICompany.IdleWorkerSlots;
            }

            int projectsAtY = DHICompany.Get().ProjectList.Count() - (y * DHICompany.NumProjectsWide);
            int projectsWide = Math.Max(Math.Min(projectsAtY, DHICompany.NumProjectsWide),0);
            return projectsWide * DHICompany.WorkersPerProject;
        }

        /// <summary>
        /// Puts the worker into a slot and returns the previous occupant, or null if there was
        /// none. It uses the same cell-to-project mapping as GetCursorPos.
        /// </summary>
        public static DHIWorker SwapWorker(int x, int y, DHIWorker worker)
        {
            if (y == DHICompany.MaxProjects / DHICompany.NumProjectsWide)
            {
                // A cell beyond the current list length counts as empty. The worker is appended at
                // the end rather than at index x, so the list never has gaps.
                if (x < DHICompany.Get().WorkerList.Count)
                {
                    DHIWorker prevWorker = DHICompany.Get().WorkerList[x];
                    // Removing and then inserting at the same index keeps the other workers in
                    // order. With a null worker, later entries shift down one place.
                    DHICompany.Get().WorkerList.RemoveAt(x);
                    if (worker != null)
                    {
                        DHICompany.Get().WorkerList.Insert(x, worker);
                    }
                    return prevWorker;
                }
                else
                {
                    if( worker != null )
                        DHICompany.Get().WorkerList.Add(worker);
                    return null;
                }
            }
            else
            {
                // Project index is the column within the row plus the number of projects in the
                // rows above it.
                int projectIdx = x / DHICompany.WorkersPerProject + y * DHICompany.NumProjectsWide;
                int workerIdx = x % DHICompany.WorkersPerProject;

                if (workerIdx < DHICompany.Get().ProjectList[projectIdx].WorkerList.Count)
                {
                    DHIWorker prevWorker = DHICompany.Get().ProjectList[projectIdx].WorkerList[workerIdx];
                    DHICompany.Get().ProjectList[projectIdx].WorkerList.RemoveAt(workerIdx);
                    if (worker != null)
                    {
                        DHICompany.Get().ProjectList[projectIdx].WorkerList.Insert(workerIdx, worker);
                    }
                    return prevWorker;
                }
                else
                {
                    if( worker != null )
                        DHICompany.Get().ProjectList[projectIdx].WorkerList.Add(worker);
                    return null;
                }
            }
        }
    }
}

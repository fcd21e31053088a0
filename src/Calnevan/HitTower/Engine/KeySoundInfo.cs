/*
 * Holds one chord of the music-mode tune as an ordered list of notes, each a semitone pitch with
 * an octave shift. GameSubscene fills it with AddNote while parsing note data and reads it back by
 * index in PlayNextKey, where the note index also picks the audio channel.
 */
using System.Collections.Generic;

namespace Calnevan.HitTower.Engine
{
    public class KeySoundInfo
    {
        private List<NoteInfo> m_NoteInfoList;

        public KeySoundInfo()
        {
            m_NoteInfoList = new List<NoteInfo>();
        }

        public void AddNote(float pitch, int numberOfOctaveShifted)
        {
            m_NoteInfoList.Add(new NoteInfo()
                {
                    Pitch = pitch,
                    NumberOfOctaveShifted = numberOfOctaveShifted
                }
            );
        }

        public int NumberOfNotes
        {
            get
            {
                return m_NoteInfoList.Count;
            }
        }

        public float GetPitch(int index)
        {
            return m_NoteInfoList[index].Pitch;
        }

        public int GetNumberOfOctaveShifted(int index)
        {
            return m_NoteInfoList[index].NumberOfOctaveShifted;
        }
    }
    
    
}

/*
 * Holds a document's core metadata as nine string fields and three dates, each read and written
 * through its own Get/Set pair. No setter validates or transforms its argument, so a getter
 * returns exactly the last value stored, including null. Strings that were never set read back as
 * null, and dates that were never set read back as DateTime.MinValue.
 */
using System;

internal sealed class CoreProperties {
    // Fields
    private String title;
    private String subject;
    private String creator;
    private String keywords;
    private String description;
    private String lastModifiedBy;
    private String revision;
    private String category;
    private String contentStatus;
    /// <summary>
    /// The dates start at DateTime.MinValue rather than a real time, so a caller can compare
    /// against MinValue to tell a date that was never set from one that was. Only an explicit Set
    /// call with MinValue puts a date back into that state.
    /// </summary>
    private DateTime created = DateTime.MinValue;
    private DateTime modified = DateTime.MinValue;
    private DateTime lastPrinted = DateTime.MinValue;

    // Constructors
    public CoreProperties() {
    }

    // Methods
    public String GetTitle() {
        return this.title;
    }

    public void SetTitle(String value) {
        this.title = value;
    }

    public String GetSubject() {
        return this.subject;
    }

    public void SetSubject(String value) {
        this.subject = value;
    }

    public String GetCreator() {
        return this.creator;
    }

    public void SetCreator(String value) {
        this.creator = value;
    }

    public String GetKeywords() {
        return this.keywords;
    }

    public void SetKeywords(String value) {
        this.keywords = value;
    }

    public String GetDescription() {
        return this.description;
    }

    public void SetDescription(String value) {
        this.description = value;
    }

    public String GetLastModifiedBy() {
        return this.lastModifiedBy;
    }

    public void SetLastModifiedBy(String value) {
        this.lastModifiedBy = value;
    }

    public String GetRevision() {
        return this.revision;
    }

    public void SetRevision(String value) {
        this.revision = value;
    }

    public String GetCategory() {
        return this.category;
    }

    public void SetCategory(String value) {
        this.category = value;
    }

    public String GetContentStatus() {
        return this.contentStatus;
    }

    public void SetContentStatus(String value) {
        this.contentStatus = value;
    }

    public DateTime GetCreated() {
        return this.created;
    }

    public void SetCreated(DateTime value) {
        this.created = value;
    }

    public DateTime GetModified() {
        return this.modified;
    }

    public void SetModified(DateTime value) {
        this.modified = value;
    }

    public DateTime GetLastPrinted() {
        return this.lastPrinted;
    }

    public void SetLastPrinted(DateTime value) {
        this.lastPrinted = value;
    }
}

-- Selmerix Dive Assistant: the device database (run once, when PPCTableConnection creates the file).
-- Every table keyed by ID takes its next ID as MAX(ID)+1 (PPCTableConnection.getNextId).
-- Synchronisation: every synced table has LastUpdated, the time the record was last written
-- (Diver, Dive, Location: the time of the save; the others: what the program set in LastUpdated before
-- saving). A record whose LastUpdated is later than the setting
-- 'LastSync' has changed on the device since the last synchronisation. The synchronisation
-- writes its results into SyncResult (one row per record, the rows of earlier runs removed)
-- and sets 'LastSync' to the time it ran. Dates are stored as local-time text 'yyyy-MM-dd HH:mm:ss.ffffff',
-- so they compare as text.

-- Divers. Unit is "Metric" or "Imperial".
CREATE TABLE Diver (
	ID INTEGER PRIMARY KEY,
	DiverName TEXT,
	Password TEXT,
	Unit TEXT,
	LastUpdated DATETIME
);

-- Dives of a diver (DiverId = Diver.ID). Location is the place as written on the dive.
CREATE TABLE Dive (
	ID INTEGER PRIMARY KEY,
	DiverId INTEGER,
	DiveNo INTEGER,
	DiveDate DATETIME,
	Location TEXT,
	Unit TEXT,
	LastUpdated DATETIME
);

-- Locations of a diver, each with its dive sites.
CREATE TABLE Location (
	ID INTEGER PRIMARY KEY,
	DiverId INTEGER,
	Location TEXT,
	LastUpdated DATETIME
);

-- Dive sites of a location (LocationId = Location.ID).
CREATE TABLE DiveSite (
	ID INTEGER PRIMARY KEY,
	LocationId INTEGER,
	Name TEXT,
	Description TEXT,
	LastUpdated DATETIME
);

-- Weights of a diver. Type is "Fresh" or "Salt".
CREATE TABLE Weight (
	ID INTEGER PRIMARY KEY,
	DiverId INTEGER,
	Type TEXT,
	Condition TEXT,
	DiveWeight TEXT,
	LastUpdated DATETIME
);

-- Emergency card, one per diver: its ID is the diver's ID.
CREATE TABLE Emergency (
	ID INTEGER PRIMARY KEY,
	BloodType TEXT,
	Allergies TEXT,
	Condition TEXT,
	ContactName TEXT,
	ContactPhone TEXT,
	InsuranceCompany TEXT,
	InsurancePolicy TEXT,
	InsurancePhone TEXT,
	InsuranceContact TEXT,
	InsuranceAddress TEXT,
	InsuranceStart DATETIME,
	InsuranceEnd DATETIME,
	InsuranceEmail TEXT,
	LastUpdated DATETIME
);

-- Qualifications of a diver.
CREATE TABLE Qualification (
	ID INTEGER PRIMARY KEY,
	DiverId INTEGER,
	QualificationId INTEGER,
	Organisation TEXT,
	QualificationName TEXT,
	QualificationDate DATETIME,
	QualificationNo TEXT,
	Instructor TEXT,
	DiveCentre TEXT,
	Comments TEXT,
	ExpiryDate DATETIME,
	Expires BIT,
	LastUpdated DATETIME
);

-- Results of the last synchronisation: Type is the table ("Diver", "Dive", ...), ID the record,
-- Action "Insert" or "Update", Direction "Upload" (device to desktop) or "Download".
CREATE TABLE SyncResult (
	Type TEXT,
	ID INTEGER,
	Success BIT,
	Action TEXT,
	Direction TEXT,
	Description TEXT
);

-- Settings kept between runs: CurrentDiver (a Diver.ID, -1 for none), DiveLogShow ("full" or "range"),
-- DiveLogShowMin, DiveLogShowMax, LastSync (time of the last synchronisation).
CREATE TABLE Settings (
	Name TEXT PRIMARY KEY,
	Value TEXT
);

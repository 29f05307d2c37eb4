-- Seed rows: one signed-in logon with every right on UID02805A, the screen's captions, list
-- query, toolbar, defaults and tab, and the order types and company that ECNs refer to.

-- The suite's sign-in is not part of this project: this live block stands in for a logon.
INSERT INTO ZZLIVEBLOCK VALUES ('LIVE-DEMO', 'DEMO', 'EN');
INSERT INTO ZZDOCSRIGHT VALUES
	('UID02805A', 'DEMO', 'ACCESS'), ('UID02805A', 'DEMO', 'ADDNEW'), ('UID02805A', 'DEMO', 'UPDATE'),
	('UID02805A', 'DEMO', 'DELETE'), ('UID02805A', 'DEMO', 'SECURITY_CODE');
INSERT INTO ZZDATAAUTH (TABLE_NAME, LOGON_ID, SECURITY_CODE1, SECURITY_RIGHT) VALUES ('ECNHDTM', 'DEMO', 'PLANT1', 50);

INSERT INTO ZUODTPTM (ODTP_CODE, ODTP_CLASS_CODE) VALUES ('ECN', 'ECN'), ('PO', 'PUR');
INSERT INTO ZNCOMPTM (COMP_CODE) VALUES ('C01');

INSERT INTO ZZCAPTION VALUES
	('UID02805A', 'lbl_ZZLOOKUP_ANY_COLUMN', 'Any column'),
	('UID02805A', 'lbl_ECN_NO', 'ECN No.'),
	('UID02805A', 'lbl_ODTP_XREV', 'Revision'),
	('UID02805A', 'lbl_ODTP_STATUS', 'Status'),
	('UID02805A', 'lbl_ODTP_CODE', 'Order type'),
	('UID02805A', 'lbl_COMP_CODE', 'Company'),
	('UID02805A', 'lbl_ECN_DATE', 'ECN date'),
	('UID02805A', 'lbl_ECN_ODTP_RMKS', 'Remarks'),
	('UID02805A', 'lbl_USECURITY_CODE1', 'Security code 1'),
	('UID02805A', 'lbl_USECURITY_CODE2', 'Security code 2'),
	('UID02805A', 'lbl_USECURITY_CODE3', 'Security code 3'),
	('UID02805A', 'lbl_USECURITY_CODE4', 'Security code 4'),
	('UID02805A', 'lbl_USECURITY_CODE5', 'Security code 5'),
	('UID02805A', 'lbl_USECURITY_CODE6', 'Security code 6'),
	('UID02805A', 'lbl_USECURITY_RIGHT', 'Security right'),
	('UID02805A', 'lbl_USTAGE_CODE', 'Stage'),
	('UID02805A', 'lbl_UZADD_DATE', 'Added on'),
	('UID02805A', 'lbl_UZADD_USER', 'Added by'),
	('UID02805A', 'lbl_UZCHG_DATE', 'Changed on'),
	('UID02805A', 'lbl_UZCHG_USER', 'Changed by'),
	('UID02805A', 'lbl_UXDIR_CODE', 'Folder'),
	('UID02805A', 'lbl_XUID_CODE', 'Program'),
	('', 'lbl_Date_Column_Title', 'yyyy/mm/dd'),
	('', 'lbl_Find', 'Find'),
	('', 'DataMiss', 'must be filled in'),
	('', 'DataNotFd', 'not found'),
	('', 'DataExist', 'already exists'),
	('', 'DataEOF', 'This is the last record.'),
	('', 'DataBOF', 'This is the first record.'),
	('', 'DataBlank', 'There are no records.'),
	('', 'NotAccessRight', 'You have no right to open this program.'),
	('', 'NotAddnewRight', 'You have no right to add records.'),
	('', 'NotUpdateRight', 'You have no right to change records.'),
	('', 'NotDeleteRight', 'You have no right to delete records.');

INSERT INTO ZZUSQL VALUES ('QID02805A',
	'SELECT ECNHDTM.ECN_NO, ECNHDTM.ODTP_XREV, ECNHDTM.ODTP_STATUS, ECNHDTM.ODTP_CODE, ECNHDTM.COMP_CODE, ECNHDTM.ECN_DATE, ECNHDTM.ECN_ODTP_RMKS FROM ECNHDTM',
	'ECNHDTM.ECN_NO');

INSERT INTO ZZBTNS (BTNS_CODE, BTN_CODE, ORDINAL, CAPTION, EVENT_ARGS, EVENT_STATUS, DATA_STATUS_CODE) VALUES
	('BASIC', 'NEW', 1, 'New', 'DEFAULT', 'ADDNEW', ''),
	('BASIC', 'EDIT', 2, 'Edit', 'RETRIEVE;', 'UPDATE', 'Verified'),
	('BASIC', 'SAVE', 3, 'Save', 'SAVE', 'VIEW', ''),
	('BASIC', 'DELETE', 4, 'Delete', 'DELETE', 'VIEW', 'Verified'),
	('BASIC', 'CANCEL', 5, 'Cancel', 'RETRIEVE;CANCEL', 'VIEW', ''),
	('BASIC', 'FIRST', 6, 'First', 'RETRIEVE;FIRST', 'VIEW', ''),
	('BASIC', 'PREV', 7, 'Prev', 'RETRIEVE;PREV', 'VIEW', ''),
	('BASIC', 'NEXT', 8, 'Next', 'RETRIEVE;NEXT', 'VIEW', ''),
	('BASIC', 'LAST', 9, 'Last', 'RETRIEVE;LAST', 'VIEW', '');

-- Default keeps the shown value where no row exists, so every field has one.
INSERT INTO ZZDEFAULT VALUES
	('UID02805A', 'ECN_NO', ''), ('UID02805A', 'ODTP_XREV', '0'), ('UID02805A', 'ODTP_STATUS', ''),
	('UID02805A', 'ODTP_CODE', 'ECN'), ('UID02805A', 'COMP_CODE', 'C01'), ('UID02805A', 'ECN_DATE', ''),
	('UID02805A', 'ECN_ODTP_RMKS', '');

INSERT INTO ZZTAB VALUES ('UID02805A', 'UID02805A', 1, 'ECN header');
